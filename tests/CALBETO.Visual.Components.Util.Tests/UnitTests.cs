/*
 * Tests unit scales and names, small shared helpers (hash codes, IDs, timing logs, free memory,
 * path checks), and settings read from environment variables and the culture variables. The tests
 * that change process environment variables are in one collection with parallelization disabled.
 * Each change goes through WithVariable, which puts the previous value back afterwards.
 */
using System;
using System.Globalization;
using System.Threading;
using CALBETO.Visual.Components.Localization.Properties;
using CALBETO.Visual.Components.Util;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class UnitTests
    {
        [Fact]
        public void ScaleConvertsLengthsAreasAndVolumes()
        {
            // The last argument is the decimal precision of the comparison.
            Assert.Equal(0.3048, Unit.Scale(EUnit.foot), 12);
            // foot2 is the square of 0.3048, so two of them are 0.18580608.
            Assert.Equal(0.18580608, 2 * Unit.Scale(EUnit.foot2), 12);
            // A cubic yard is 3³ = 27 cubic feet.
            Assert.Equal(27.0, Unit.Scale(EUnit.yard3) / Unit.Scale(EUnit.foot3), 9);
            Assert.Equal(0.0001, Unit.Scale("cm2"), 12);
            // An unknown unit name throws a plain Exception with the localized conversion message.
            Exception e = Assert.Throws<Exception>(() => Unit.Scale("xyz"));
            Assert.Equal(string.Format(Resources.Components_TXT_ConversionOfUnitFailed, "xyz"), e.Message);
        }

        [Fact]
        public void UnitNamesAreReadAndWritten()
        {
            // Names are read without regard to case. "feet" is not an accepted name, and an empty
            // name gives unknown.
            Assert.Equal(EUnit.mm, Unit.ToUnit("MM"));
            Assert.Equal(EUnit.unknown, Unit.ToUnit("feet"));
            Assert.Equal(EUnit.unknown, Unit.ToUnit(""));
            Assert.Equal("foot3", Unit.ToString(EUnit.foot3));
            Assert.Equal(40, Unit.UnitsCount);
        }

        [Fact]
        public void HashcodesAndIds()
        {
            // Pins an exact value for "ab", so any change to the hash formula shows here. The
            // empty string hashes to 0.
            Assert.Equal(6357090, Common.Hashcode("ab"));
            Assert.Equal(0, Common.Hashcode(""));
            string id1 = Common.CreateID();
            string id2 = Common.CreateID("ns");
            Assert.StartsWith("ns::", id2);
            // An ID with a namespace is "ns::" followed by an ID, and that ID differs from the one
            // created before it.
            Assert.NotEqual(id1, id2.Substring(4));
        }

        [Fact]
        public void FinishTimingLogShowsThreeMillisecondDigits()
        {
            // The start is 1014 ms in the past, so the log shows 1 second with three millisecond
            // digits.
            DateTime start = DateTime.Now.AddMilliseconds(-1014);
            string log = Common.FinishTimingLog("job", start);
            Assert.StartsWith("job - ", log);
            Assert.Matches(@"00:00:01\.0\d\d", log);
            // StartTimingLog returns the name with the time of day in brackets and returns the
            // start through out.
            Assert.Matches(@"^job \[\d\d:\d\d:\d\d\]$", Common.StartTimingLog("job", out start));
        }

        [Fact]
        public void GetFreeMemoryIsPositive()
        {
            Assert.True(Common.GetFreeMemory() > 0);
        }

        [Fact]
        public void IsLocalPath()
        {
            // A UNC path to localhost counts as local. A path with no drive letter throws the
            // invalid-path message.
            Assert.True(Common.IsLocalPath(@"\\localhost\share\file.txt"));
            Exception e = Assert.Throws<Exception>(() => Common.IsLocalPath("/no/drive/letter"));
            Assert.Equal(string.Format(Resources.Components_TXT_InvalidPath, "/no/drive/letter"), e.Message);
        }
    }

    /// <summary>
    /// Tests that set process environment variables run one after another.
    /// </summary>
    [CollectionDefinition("Environment", DisableParallelization = true)]
    public class EnvironmentCollection { }

    [Collection("Environment")]
    public class EnvironmentSettingsTests
    {
        /// <summary>
        /// Sets the variable only while read runs and restores the old value in finally. Setting
        /// null removes the variable.
        /// </summary>
        private static T WithVariable<T>(string name, string value, Func<T> read)
        {
            string old = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            try
            {
                return read();
            }
            finally
            {
                Environment.SetEnvironmentVariable(name, old);
            }
        }

        [Fact]
        public void SettingsFromEnvironment()
        {
            // Without a usable value, the thread count is the processor count, capped at 4.
            int byDefault = System.Math.Min(Environment.ProcessorCount, 4);
            Assert.Equal(7, WithVariable("RIBITWO_MAXTHREADS", "7", Common.GetMaxThreadCount));
            // 0 is raised to 1. A missing value or one that is not a number falls back to the
            // default.
            Assert.Equal(1, WithVariable("RIBITWO_MAXTHREADS", "0", Common.GetMaxThreadCount));
            Assert.Equal(byDefault, WithVariable("RIBITWO_MAXTHREADS", null, Common.GetMaxThreadCount));
            Assert.Equal(byDefault, WithVariable("RIBITWO_MAXTHREADS", "many", Common.GetMaxThreadCount));
            // Only "Detailed" turns the clash-lines mode off.
            Assert.False(WithVariable("RIBITWO_CLASHLINES", "Detailed", Common.GetClashLinesMode));
            Assert.True(WithVariable("RIBITWO_CLASHLINES", "other", Common.GetClashLinesMode));
            Assert.Equal(5, WithVariable("RIBITWO_MAXBACKUPS", "5", Common.GetMaxBackupStepsCount));
            // A value that is not a number gives -1.
            Assert.Equal(-1, WithVariable("RIBITWO_MAXBACKUPS", "x", Common.GetMaxBackupStepsCount));
            Assert.True(WithVariable("RIBITWO_DEBUGLOG", "2", Common.IsDebugLogEnabled));
            Assert.False(WithVariable("RIBITWO_DEBUGLOG", null, Common.IsDebugLogEnabled));
        }

        [Fact]
        public void CultureFromEnvironmentAndLanguageSettings()
        {
            CultureInfo culture = null, uiCulture = null, languageSettings = null;
            bool success = false;
            // Runs on a new thread so the culture changes do not carry over to the test thread.
            var t = new Thread(() =>
            {
                success = WithVariable("RIBVISUAL_REGION", "de-DE", () =>
                    WithVariable("CALBETO_LANGUAGE", "fr-FR", Common.Helper.SetCurrentThreadCultureInfo));
                culture = Thread.CurrentThread.CurrentCulture;
                uiCulture = Thread.CurrentThread.CurrentUICulture;
                languageSettings = Common.Helper.CultureInfoLanguageSettings;
            });
            t.Start();
            t.Join();
            Assert.True(success);
            // The region variable sets the thread culture and the language variable sets the UI
            // culture.
            Assert.Equal("de-DE", culture.Name);
            Assert.Equal("fr-FR", uiCulture.Name);
            // The language settings are the default culture, not the one this thread was given.
            Assert.NotEqual("de-DE", languageSettings.Name);
        }
    }
}
