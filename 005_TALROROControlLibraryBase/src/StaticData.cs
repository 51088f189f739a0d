/*
 * Shares the screen size as mutable static fields: 800 high, 480 wide.
 */
namespace TALRORO.ControlLibrary.Base
{
	public class StaticData
	{
		public StaticData()
		{
		}
		public static int ScreenHeight = 800;
		public static int ScreenWidth = 480;
	}
}
