/*
 * Exercises four storage pieces from the outside: SystemConfiguration as a string key-value store,
 * DiagnosisCache as a bulk store of Diagnosis rows, FileStorage as a writer of byte files under
 * the home Documents folder, and ExamValues as string checks. Each test builds its own instance.
 * The cache tests call RemoveDiagnosisCache before and after, so rows left by another test cannot
 * change the counts. The assertions pin edge cases: a blank value is kept but a blank key reads
 * back null, a null Code returns as an empty string, long lists are kept whole, and a shorter
 * write truncates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mobile.DAL.Android.Cloned;
using Mobile.DAL.Common;
using Mobile.VELTALOR.Common;
using Xunit;

namespace Mobile.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SetThenGetReturnsTheValue()
        {
            var config = new SystemConfiguration();
            config.Set("server", "a");
            Assert.Equal("a", config.Get("server"));
            // Get on a key that was never set yields null rather than throwing, so callers must
            // check for null.
            Assert.Null(config.Get("no-such-key"));
        }

        [Fact]
        public void BlankValueIsStoredAndReplacesTheOldOne()
        {
            var config = new SystemConfiguration();
            config.Set("blank", "old");
            // An empty string is a real value: it overwrites "old" instead of deleting the key,
            // and a single space is kept as is rather than trimmed.
            config.Set("blank", "");
            Assert.Equal("", config.Get("blank"));
            config.Set("blank-new", " ");
            Assert.Equal(" ", config.Get("blank-new"));
        }

        [Fact]
        public void BlankKeyGivesNull()
        {
            var config = new SystemConfiguration();
            // Set with an empty key does not throw, yet Get("") still returns null, so a blank key
            // never reads back what was stored.
            config.Set("", "x");
            Assert.Null(config.Get(""));
        }
    }

    public class DiagnosisCacheTests
    {
        [Fact]
        public void AddedDiagnosesComeBackAndRemoveEmptiesTheCache()
        {
            var cache = new DiagnosisCache();
            cache.RemoveDiagnosisCache();
            cache.AddDiagnoses(new List<Diagnosis>
            {
                new Diagnosis { DiagnosisId = 1, Code = "A01", Description = "Typhoid fever" },
                new Diagnosis { DiagnosisId = 2, Code = "B02", Description = "Zoster's disease" },
                new Diagnosis { DiagnosisId = 3, Code = null, Description = "No code" },
            });

            // Sorting by DiagnosisId makes the indexes predictable; list[2] is the row stored with
            // a null Code, which must come back as an empty string.
            var list = cache.GetDiagnosisList().OrderBy(d => d.DiagnosisId).ToList();
            Assert.Equal(3, list.Count);
            Assert.Equal("Zoster's disease", list[1].Description);
            Assert.Equal("", list[2].Code);

            cache.RemoveDiagnosisCache();
            Assert.Empty(cache.GetDiagnosisList());
        }

        [Fact]
        public void ListsPastOneBatchAreStoredWhole()
        {
            var cache = new DiagnosisCache();
            cache.RemoveDiagnosisCache();
            // 1201 rows run past one batch, so the count and the lookup of id 1201 show the last
            // partial batch is written too.
            cache.AddDiagnoses(Enumerable.Range(1, 1201)
                .Select(i => new Diagnosis { DiagnosisId = i, Code = "C" + i, Description = "D" + i }).ToList());

            var list = cache.GetDiagnosisList();
            Assert.Equal(1201, list.Count);
            Assert.Equal("D1201", list.Single(d => d.DiagnosisId == 1201).Description);
            cache.RemoveDiagnosisCache();
        }
    }

    public class FileStorageTests
    {
        [Fact]
        public void CreateFileByNameWritesUnderTheDocumentsFolder()
        {
            var storage = new FileStorage();
            string path = storage.CreateFileByName("x.bin", new byte[] { 1, 2, 3 });
            // The expected path is $HOME/Documents/x.bin, and GetFilePath must compute the same
            // path for the same name.
            Assert.Equal(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents", "x.bin"), path);
            Assert.Equal(path, storage.GetFilePath("x.bin"));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
        }

        [Fact]
        public void ShorterWriteLeavesNoStaleBytes()
        {
            var storage = new FileStorage();
            string path = storage.GetFilePath("short.bin");
            storage.CreateFile(path, new byte[] { 9, 9, 9, 9, 9 });
            // Writing one byte over five must truncate the file; an in-place overwrite would leave
            // four trailing 9s after the 7.
            storage.CreateFile(path, new byte[] { 7 });
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(path));
        }
    }

    public class ExamValuesTests
    {
        [Fact]
        public void TriStateIgnoresCaseAndDirectionsKeepIt()
        {
            Assert.True(ExamValues.IsPositive("POSITIVE"));
            Assert.True(ExamValues.IsNegative("Negative"));
            Assert.True(ExamValues.IsUnselected("unselected"));
            Assert.False(ExamValues.IsPositive("negative"));
            Assert.True(ExamValues.IsLeft("Left"));
            // Direction checks are case-sensitive, so "left" fails while "Left" passes, unlike the
            // positive, negative and unselected checks above.
            Assert.False(ExamValues.IsLeft("left"));
            Assert.True(ExamValues.IsRight("Right"));
            Assert.True(ExamValues.IsBilateral("Bilateral"));
        }
    }
}
