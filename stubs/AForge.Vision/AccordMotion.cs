// Stand-in for Accord.Vision.Motion (not served on NuGet for this use): Accord's names for the same
// motion detection, on the AForge.Vision.Motion stand-in in MotionDetector.cs.
namespace Accord.Vision.Motion
{
    public interface IMotionDetector : AForge.Vision.Motion.IMotionDetector
    {
    }

    public interface IMotionProcessing : AForge.Vision.Motion.IMotionProcessing
    {
    }

    public class TwoFramesDifferenceDetector : AForge.Vision.Motion.TwoFramesDifferenceDetector, IMotionDetector
    {
    }

    public class MotionDetector : AForge.Vision.Motion.MotionDetector
    {
        public MotionDetector(IMotionDetector detector, IMotionProcessing processing)
            : base(detector, processing)
        {
        }
    }
}
