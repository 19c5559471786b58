using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace time.track.tests
{
    public class ExampleTests
    {
        private static string Run(string exe, string database)
        {
            Process run = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{database}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();
            return output;
        }

        [Fact]
        public void ExamplePrintsTheWeeksResumesAndTheSameOnASecondRun()
        {
            string exe = TestDatabase.RepositoryPath("examples", "WorkResumeExample", "bin", "Debug", "net48", "WorkResumeExample.exe");
            string database = Path.Combine(Path.GetTempPath(), "timetrack-example-" + Guid.NewGuid() + ".db");

            string first = Run(exe, database);

            Assert.Contains("24/11   07:35   08:00     00:00  00:15", first);
            Assert.Contains("25/11   08:00   08:00     02:30  00:00", first);
            Assert.Equal(6, first.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(first, Run(exe, database));
        }
    }
}
