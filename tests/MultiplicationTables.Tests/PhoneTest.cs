/*
 * Sets up and tears down each page test. The constructor resets the app, sends console output to
 * Output and queues no replies; Dispose resets again and puts the console back. Answer, Launch and
 * Do are the only ways the tests feed input to a run.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Phone.Marketplace;
using PhoneHost;

namespace MultiplicationTables.Tests
{
    /// <summary>
    /// Each test starts as one run of the app on the phone does: the app's statics reset, no
    /// data.xml, the store unpaid, the console captured and no answers to message boxes.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// Collects everything written to the console while a test runs; tests search it for
        /// message boxes.
        /// </summary>
        protected readonly StringWriter Output = new StringWriter();
        /// <summary>
        /// Kept before SetOut so Dispose can restore the real console.
        /// </summary>
        private readonly TextWriter _console = Console.Out;

        protected PhoneTest()
        {
            Reset();
            Console.SetOut(this.Output);
            // Called with no replies so no queued answers from an earlier test are left on
            // Console.In.
            Answer();
        }

        public void Dispose()
        {
            // Reset again so statics and data.xml left by this test do not reach tests that skip
            // this base class, such as ModelTests.
            Reset();
            Console.SetOut(_console);
        }

        protected static void Answer(params string[] answers)
        {
            // One answer per line, read in order, one for each message box that asks.
            Console.SetIn(new StringReader(string.Join("\n", answers)));
        }

        protected static Phone Launch()
        {
            var phone = new Phone();
            phone.Start();
            return phone;
        }

        protected static void Do(Phone phone, params string[] commands)
        {
            foreach (var command in commands)
            {
                phone.Do(command);
            }
        }

        private static void Reset()
        {
            // Private statics are written by reflection; if a name is not found GetField returns
            // null and SetValue throws NullReferenceException.
            SetStatic(typeof(App), "_isTrial", true);
            SetStatic(typeof(App), "_isExit", false);
            SetStatic(typeof(App), "viewModel", null);
            SetStatic(typeof(Game), "_roundsPlayed", 0);
            LicenseInformation.AnswerForTest(null);
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Checked first so a run that never wrote data.xml resets without an error.
                if (storage.FileExists("data.xml"))
                    storage.DeleteFile("data.xml");
            }
        }

        private static void SetStatic(Type type, string name, object value)
        {
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }
    }
}
