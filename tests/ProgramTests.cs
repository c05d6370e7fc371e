/*
 * Runs the program's entry point by reflection, as the command line would. One test checks the
 * usage text for a wrong argument count. The other converts a folder of hand-history files.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ft2pp.Tests {
    public class ProgramTests {
        private static void Start(params string[] args) {
            // Invoking by reflection wraps any exception from Main in a TargetInvocationException.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void TooFewArgumentsPrintTheUsage() {
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try {
                Start("only-one");
            } finally {
                // Restored in finally so that later tests write to the real console even if Main
                // throws.
                Console.SetOut(stdout);
            }
            Assert.Contains("Usage: ", output.ToString());
        }

        [Fact]
        public void FolderIsConvertedOnThreads() {
            var root = Directory.CreateTempSubdirectory().FullName;
            var source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            var destination = Directory.CreateDirectory(Path.Combine(root, "destination")).FullName;
            var hands = LogConverterTests.FirstHand + "\n" + LogConverterTests.SecondHand;
            for (var i = 0; i < 1000; i++)
                File.WriteAllText(Path.Combine(source, "T" + i + ".txt"), hands);
            // Neither a file named as a summary nor one without a hand may produce output.
            File.WriteAllText(Path.Combine(source, "T1 Summary.txt"), hands);
            File.WriteAllText(Path.Combine(source, "nohand.txt"), "no hand here\n");

            // Main ends in Console.ReadKey, which throws when there is no console input
            var e = Assert.Throws<TargetInvocationException>(() => Start(source, destination));
            Assert.IsType<InvalidOperationException>(e.InnerException);

            for (var i = 0; i < 1000; i++) {
                var output = File.ReadAllText(Path.Combine(destination, "T" + i + ".txt"));
                Assert.StartsWith("Game #12345678901 starts.", output);
                // Each output starts with the first hand and ends with the second hand's winner
                // line, so every file was converted whole, with LF line endings.
                Assert.EndsWith("hero wins 3000 chips\n", output);
            }
            Assert.False(File.Exists(Path.Combine(destination, "T1 Summary.txt")));
            Assert.False(File.Exists(Path.Combine(destination, "nohand.txt")));
            Directory.Delete(root, true);
        }
    }
}
