// Plays the console's part: hands in the print service (its stand-in), reads the printer, and
// runs each job of the queue list once, printing the list after each.
using System;
using System.Linq;
using CALTAVIA.PPSP.Framework;
using CALTAVIA.PPSP.Framework.Printer;
using CALTAVIA.PPSP.Framework.Queue.Models;
using CALTAVIA.PPSP.PrintService;
using CALTAVIA.PPSP.Services;
using PrintServiceStub;

// Every queue starts out accepting and processing jobs. The extra flags pair with each VpType to
// give that queue its TemplateType. The tests show the list hiding bracketed names such as
// "<BLADE>" and collecting "NewQueue1" as a new queue name.
ServiceLocator.Queue = new QueueServiceStub(
    Queue("LPR1", "3", ("LpdFtpLcdsJob", true)),
    Queue("FTP1", "4", ("AfpdsJob", true)),
    Queue("HOT1", "7", ("OneBitTiff", true)),
    Queue("PCL1", "11"),
    Queue("PclPrint1", "8"),
    Queue("<BLADE>", "3"),
    Queue("NewQueue1", "16"));
// With a single roll-fed printer, the load hides the PclPrint queue of type 8, as the tests with a
// ROLL feed show.
DeviceInfo.Items.Add(new DeviceInfo { FeedType = UPRTStructuresEnum.UPD_FEED.ROLL });

var list = new QueueListModel();
list.VpAcceptChanged += (sender, e) => Console.WriteLine($"VpAcceptChanged: accept {e.Accept}, {e.Items.Length} queue(s)");

// The service answers before returning, so "completed" is printed before Run prints the list.
Run("load", done => list.LoadAsync(done));
// A second list, as another view of the console shows it, loaded before the first one stops.
var other = new QueueListModel();
// This list gets no callback and no later reload, so only the service's "queue" events change it.
other.LoadAsync(null);
Run("stop LPR1 and FTP1", done => list.AcceptJobs(Select("LPR1", "FTP1"), false, done));
// LPR1 and FTP1 show as stopped here, carried by the service's JobAccept events, even though this
// list was never reloaded.
Console.WriteLine($"  second list, not reloaded: {string.Join(", ", other.Select(m => $"{m.VpName} [{m.IsJobAcceptText,1}]"))}");
Run("accept LPR1", done => list.AcceptJobs(Select("LPR1"), true, done));
Run("hold HOT1 and PCL1", done => list.ProcessJobs(Select("HOT1", "PCL1"), false, done));
Run("process HOT1", done => list.ProcessJobs(Select("HOT1"), true, done));
Run("maintenance start on FTP1", done => list.MaintenanceStart(Select("FTP1"), done));
// The assign only sets the Template key in the service. The reload inside the callback brings it
// into the list and then passes done on.
Run("assign template AFP-A4 to FTP1, then load", done => list.AssignTempalteQueues("AFP-A4", Select("FTP1"), ok =>
{
    Console.WriteLine($"assigned: {ok}");
    list.LoadAsync(done);
}));
// GONE is not held, so the service answers Failure naming it. The tests expect a message on
// standard error and false as the result, while PCL1 is still deleted.
Run("delete PCL1 and GONE (which the service doesn't hold)", done => list.DeleteSelectedQueue(Select("PCL1", "GONE"), done));

// Printers loses its "<BLADE>" entry. With no TemplateId key, the id is expected to equal the
// Name.
var template = new TemplateItemModel(Dict(("Name", "AFP-A4"), ("Printers", "P1;<BLADE>;P2"), ("Comment", "A4 simplex")), JobTemplateType.AFP);
Console.WriteLine($"\n== template: {template} (id {template.TemplateId}), printers {template.Printers}, '{template.DisplayName}', '{template.DisplayComment}', {template.Type}");
var names = Dict(("DisplayNameJP", "A4 片面"), ("DisplayNameEN", "A4 one-sided"), ("CommentEN", ""));
foreach (string locale in new[] { "ja-JP", "en-US" })
{
    // The locale decides which keys of names the lookups read. The tests show an absent key and an
    // empty one both falling back to the default that is passed.
    AppSettings.Current.CurrentLocale = locale;
    Console.WriteLine($"{locale}: name '{template.GetCurrentLocaleName(names, template.Name)}', comment '{template.GetCurrentLocaleComment(names, template.Comment)}'");
}

void Run(string job, Action<Action<bool>> call)
{
    Console.WriteLine($"\n== {job}");
    // Every request answers before returning, so the listing below already reflects the finished
    // request.
    call(ok => Console.WriteLine($"completed: {ok}"));
    foreach (QueueItemModel m in list)
    {
        // The check-mark texts are "✓" or empty, and the alignment of width 1 pads an empty text
        // to one space.
        Console.WriteLine($"  {m.NameTypeLabel,-18} accept [{m.IsJobAcceptText,1}] process [{m.IsJobProcessText,1}] template {m.Template ?? "-"} ({m.TemplateType})");
    }
    Console.WriteLine($"  new queues: {string.Join(", ", list.NewQueueNames)}");
}

static PropDict Dict(params (string key, object val)[] pairs) =>
    new PropDict { item = pairs.Select(p => new PropKeyValue { key = p.key, val = p.val }).ToArray() };

// The cast to object gives the array the element type (string, object), so the flag pairs can be
// concatenated onto it.
static PropDict Queue(string name, string type, params (string, object)[] flags) =>
    Dict(new[] { ("VpName", name), ("VpType", (object)type), ("JobAccept", true), ("JobProcess", true) }.Concat(flags).ToArray());

// The queues that the operator selected, as the requests take them.
static PropArray Select(params string[] vpIds) =>
    new PropArray { item = vpIds.Select(id => (object)Dict(("VpId", id))).ToArray() };
