using Xunit;

// The parts share process-wide state (WellaNoSystem, Program.Conf, MainForm's statics, fixed local ports):
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
