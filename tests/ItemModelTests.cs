/*
 * Checks what QueueItemModel and TemplateItemModel take from a PropDict and what they derive from
 * it: the keys each reads, the type and check-mark texts, the change notices, the TemplateType
 * picked from a queue's VpType and flags, and the name and comment looked up for the current
 * locale. Every dictionary is built with Props.Dict, and no test needs a queue service. The locale
 * test changes the shared AppSettings.Current and restores it in finally, because every test in
 * the assembly reads that same instance.
 */
using System.Collections.Generic;
using CALTAVIA.PPSP.Framework;
using CALTAVIA.PPSP.Framework.Queue.Models;
using CALTAVIA.PPSP.PrintService;
using Xunit;
using static QueueModels.Tests.Props;

namespace QueueModels.Tests
{
    public class ItemModelTests
    {
        [Fact]
        public void QueueItemReadsEveryKeyOfItsSwitch()
        {
            // The dictionary holds every key the model reads, plus "Unknown", which the model must
            // skip without failing. It also holds a VpId of "old", which the assertions show being
            // replaced by the VpName.
            var m = new QueueItemModel(Dict(("VpId", "old"), ("VpName", "Q1"), ("VpType", "8"), ("JobAccept", true),
                ("JobProcess", false), ("Template", "T1"), ("VpComment", "c"), ("RemovedType", 2), ("LprControlFile", true),
                ("LpdFtpNormalJob", true), ("LpdFtpLcdsJob", true), ("AfpdsJob", true), ("PclJob", true), ("PclPortNumber", 9100u),
                ("LocalRemoteMode", 2), ("LocalSharedFolder", true), ("RemoteHostName", "h"), ("RemoteDomainName", "d"),
                ("RemoteFolderName", "f"), ("RemoteUserName", "u"), ("JobType", 4), ("JmfHotfolderMode", 1), ("IppImageCheck", true),
                ("IppImageFolder", "i"), ("LprImageCheck", true), ("LprImageFolder", "l"), ("OneBitTiff", true), ("FIMPJob", true),
                ("CombinedJob", true), ("Unknown", 1)));

            // VpId comes out as "Q1", the VpName, and not as the "old" value that the dictionary
            // gave it.
            Assert.Equal(("Q1", "Q1", "8", "T1", "c", 2), (m.VpName, m.VpId, m.VpType, m.Template, m.VpComment, m.RemovedType));
            Assert.True(m.JobAccept && !m.JobProcess && m.LprControlFile && m.LpdFtpNormalJob && m.LpdFtpLcdsJob && m.AfpdsJob
                && m.PclJob && m.LocalSharedFolder && m.IppImageCheck && m.LprImageCheck && m.OneBitTiff && m.FIMPJob && m.CombinedJob);
            Assert.Equal((9100u, 2, 4, 1), (m.PclPortNumber, m.LocalRemoteMode, m.JobType, m.JmfHotfolderMode));
            Assert.Equal(("h", "d", "f", "u", "i", "l"),
                (m.RemoteHostName, m.RemoteDomainName, m.RemoteFolderName, m.RemoteUserName, m.IppImageFolder, m.LprImageFolder));
            // A VpType of "8" gives the label "PclPrint", and NameTypeLabel joins the name and
            // that label with " : ".
            Assert.Equal("PclPrint", m.TypeLabel);
            Assert.Equal("Q1 : PclPrint", m.NameTypeLabel);
            // A JobAccept of true reads "✓", and a JobProcess of false reads as an empty text.
            Assert.Equal(("✓", ""), (m.IsJobAcceptText, m.IsJobProcessText));

            var changed = new List<string>();
            m.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            m.JobProcess = true;
            m.VpType = "3";
            // The exact list shows which notices are raised. JobProcess raises only its own name
            // and no separate IsJobProcessText notice. Setting VpType raises only TypeLabel and
            // not VpType.
            Assert.Equal(new[] { "JobProcess", "TypeLabel" }, changed);
            // After the changes, the text follows the new JobProcess value, and VpType "3" gives
            // the label LGC3.
            Assert.Equal(("✓", "LGC3"), (m.IsJobProcessText, m.TypeLabel));
        }

        /// <summary>
        /// The cases show the rules being tried in order. Type 3 or 16 with LpdFtpLcdsJob gives
        /// IJP_PRINT even with AfpdsJob set. Type 7 with AfpdsJob gives AFP ahead of OneBitTiff,
        /// and OneBitTiff wins over FIMPJob. Type 11 gives PCL with no flags at all. Type 8 gives
        /// None whatever its flags.
        /// </summary>
        [Theory]
        [InlineData("3", "LpdFtpLcdsJob,AfpdsJob", JobTemplateType.IJP_PRINT)]
        [InlineData("16", "LpdFtpLcdsJob", JobTemplateType.IJP_PRINT)]
        [InlineData("7", "AfpdsJob,OneBitTiff", JobTemplateType.AFP)]
        [InlineData("11", "", JobTemplateType.PCL)]
        [InlineData("7", "OneBitTiff,FIMPJob", JobTemplateType.OneBitTiff)]
        [InlineData("7", "FIMPJob", JobTemplateType.FIMP)]
        [InlineData("8", "LpdFtpLcdsJob,AfpdsJob", JobTemplateType.None)]
        public void TemplateTypeFollowsTheFirstMatchingRule(string vpType, string flags, JobTemplateType expected)
        {
            var pairs = new List<(string, object)> { ("VpName", "Q"), ("VpType", vpType) };
            // RemoveEmptyEntries turns the empty string of the "11" case into no flags, so that
            // queue holds only its name and type.
            foreach (string flag in flags.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            {
                pairs.Add((flag, true));
            }
            Assert.Equal(expected, new QueueItemModel(Dict(pairs.ToArray())).TemplateType);
        }

        [Fact]
        public void TemplateItemIsBuiltFromItsDictionary()
        {
            // TemplateId comes before Name here, and the expected id is "T1", the Name. The test
            // at 595 puts TemplateId after Name and keeps "ID7", so the order of the keys decides
            // the id.
            var t = new TemplateItemModel(Dict(("TemplateId", "ID0"), ("Name", "T1"), ("Printers", "A;<X>;B"),
                ("Comment", "c"), ("Assigned", true)), JobTemplateType.AFP);

            // The "<X>" entry is dropped from Printers, leaving "A;B".
            Assert.Equal(("T1", "T1", "A;B", "c", true, true), (t.TemplateId, t.Name, t.Printers, t.Comment, t.Assigned, t.CanModify));
            Assert.Equal(("T1", "c", JobTemplateType.AFP), (t.DisplayName, t.DisplayComment, t.Type));
            Assert.Equal("T1", t.ToString());
            Assert.Equal("ID7", new TemplateItemModel(Dict(("Name", "T1"), ("TemplateId", "ID7")), JobTemplateType.AFP).TemplateId);

            // new PropDict() leaves item null, yet the constructor copes with it. Name stays null,
            // DisplayName is empty, and Type is None even though AFP is passed.
            var empty = new TemplateItemModel(new PropDict(), JobTemplateType.AFP);
            Assert.Equal((null, "", JobTemplateType.None), (empty.Name, empty.DisplayName, empty.Type));
        }

        [Fact]
        public void LocaleNamesPickTheKeysOfTheCurrentLocale()
        {
            // The lookups read only the dictionary and the default that they are given, so a
            // template built without a dictionary is enough.
            var t = new TemplateItemModel();
            var dict = Dict(("DisplayNameJP", "名前"), ("DisplayNameEN", "Name"), ("CommentJP", ""), ("CommentEN", "Comment"));
            string before = AppSettings.Current.CurrentLocale;
            try
            {
                AppSettings.Current.CurrentLocale = "ja-JP";
                // In ja-JP, CommentJP is empty, so the comment falls back to the passed "org".
                Assert.Equal(("名前", "org"), (t.GetCurrentLocaleName(dict, "org"), t.GetCurrentLocaleComment(dict, "org")));
                AppSettings.Current.CurrentLocale = "en-US";
                Assert.Equal(("Name", "Comment"), (t.GetCurrentLocaleName(dict, "org"), t.GetCurrentLocaleComment(dict, "org")));
                // With no DisplayNameEN key at all, the name falls back to the default as well.
                Assert.Equal("org", t.GetCurrentLocaleName(Dict(("CommentEN", "x")), "org"));
            }
            finally
            {
                // AppSettings.Current is shared by every test, so the locale is put back even when
                // an assertion fails.
                AppSettings.Current.CurrentLocale = before;
            }
        }
    }
}
