/*
 * Exercises crash reports and internal-error reports against a local HTTP listener that records
 * each posted JSON body, so sent mails can be inspected on the test machine. The constructor
 * clears the per-user registry tree and points the MAILJET_BASE_ADDRESS environment variable at
 * the listener. It also replaces the configuration file with one holding every crash-report field.
 * Dispose closes the listener, restores the shipped configuration and deletes the temporary log
 * folder. Dialog-driven tests register WhenShown handlers before calling LogTransmit, then run the
 * call through OnUiThread so the modal boxes get a message loop while the awaited task finishes.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ZenriVel.DotNetShared;
using static ZenriVel.CommonControls.Tests.Ui;

namespace ZenriVel.CommonControls.Tests;

public class LogTransmitTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps repeated runs from sharing log files; Dispose deletes the
    /// folder recursively if it was created.
    /// </summary>
    private readonly string logs = Path.Combine(Path.GetTempPath(), "LogTransmitTests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the shipped file before
    /// the constructor overwrites it; Dispose and the completeness test both write it back.
    /// </summary>
    private readonly string shippedConfig = File.ReadAllText(RALLEREXConfig.ConfigFile);
    private readonly HttpListener listener = new();
    /// <summary>
    /// Holds every parsed request body in arrival order; the listener loop locks it while adding,
    /// and the tests read it after the awaited send has completed.
    /// </summary>
    private readonly List<JObject> received = new();

    public LogTransmitTests()
    {
        // With throwOnMissingSubKey false this succeeds whether or not an earlier run left keys
        // behind, and the fresh settings object is then built on the empty tree.
        Registry.CurrentUser.DeleteSubKeyTree(Constants.RALLEREXBaseKeyName, false);
        Global.Settings = new RALLEREXRegistry();
        // Binding to port 0 lets the OS choose a free loopback port; it is released at once so
        // HttpListener can claim that port number.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var address = $"http://localhost:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        listener.Prefixes.Add(address);
        listener.Start();
        // The mail assertions depend on the sender posting to this address.
        Environment.SetEnvironmentVariable("MAILJET_BASE_ADDRESS", address);
        // This background loop reads each request body as JSON, records it and answers 200 so the
        // sender sees success; it stops looping once the listener is no longer listening.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (received) received.Add(JObject.Parse(reader.ReadToEnd()));
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        });
        // A configuration with all six Mailjet and crash-report fields filled counts as complete,
        // which the senders need before they post anything.
        File.WriteAllText(RALLEREXConfig.ConfigFile, new JObject
        {
            ["MailjetApiKey"] = "api", ["MailjetSecretKey"] = "secret", ["CrashReportFromEmail"] = "from@example.com",
            ["CrashReportFromName"] = "From", ["CrashReportToEmail"] = "to@example.com", ["CrashReportToName"] = "To",
        }.ToString());
    }

    public void Dispose()
    {
        listener.Close();
        File.WriteAllText(RALLEREXConfig.ConfigFile, shippedConfig);
        if (Directory.Exists(logs))
            Directory.Delete(logs, true);
    }

    /// <summary>Runs the call on this thread as a program's UI thread would, pumping messages until it ends.</summary>
    private static void OnUiThread(Func<Task> call)
    {
        // Installing a WindowsFormsSynchronizationContext makes awaits inside the call resume on
        // this thread through its message queue, and DoEvents pumps that queue until the task
        // completes; without the pump those continuations could not run. GetResult then rethrows
        // any failure as the original exception, and finally puts the caller's context back.
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        try
        {
            var task = call();
            while (!task.IsCompleted)
                Application.DoEvents();
            task.GetAwaiter().GetResult();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }
    }

    /// <summary>
    /// Single throws if the dialog has no button, or several buttons, with that DialogResult, so a
    /// changed dialog fails the test loudly instead of clicking the wrong button.
    /// </summary>
    private static Button ButtonOf(Form box, DialogResult result) => All(box).OfType<Button>().Single(b => b.DialogResult == result);

    [Fact]
    public void UnhandledException_keeps_the_log_and_mails_it_when_the_user_agrees()
    {
        // The factory writes under the temporary folder, so the kept error log lands in
        // logs\Error_Logs.
        var factory = new RALLEREXLogFactory(logs);
        // This entry must turn up in the mail attachment, which shows that the mail carries the
        // log written before the crash.
        factory.LogFactory.CreateLogger("Program").LogInformation("started");
        string question = null, outcome = null;
        var secondIgnored = false;
        // This handler runs while the first report is still waiting on the user. A second
        // UnhandledException call made now must return an already completed task, meaning it is
        // ignored rather than queued. The handler then arms a handler for the result box and
        // answers Yes.
        WhenShown<Form>(box =>
        {
            question = All(box).OfType<TextBox>().Single().Text;
            secondIgnored = LogTransmit.UnhandledException(factory, "Again", new Exception("second")).IsCompleted;
            WhenShown<Form>(result => { outcome = All(result).OfType<TextBox>().Single().Text; result.Close(); });
            ButtonOf(box, DialogResult.Yes).PerformClick();
        });

        // The first report carries a caption, the exception and context text; the question must
        // mention both the context and the path of the kept log.
        OnUiThread(() => LogTransmit.UnhandledException(factory, "Crash", new InvalidOperationException("boom"), "While saving"));

        Assert.True(secondIgnored);
        Assert.Contains("While saving", question);
        // Exactly one log is kept in Error_Logs, and it contains the exception message.
        var kept = Directory.GetFiles(Path.Combine(logs, "Error_Logs")).Single();
        Assert.Contains(kept, question);
        Assert.Contains("boom", File.ReadAllText(kept));
        Assert.StartsWith("Thank you!", outcome);
        // The listener must have received exactly one post. Its first message holds the configured
        // sender and recipient, a subject ending in the app version to three parts (for example "
        // v1.2.3"), the message text, and the log as a Base64 attachment.
        var mail = (JObject)received.Single()["Messages"][0];
        Assert.Equal("from@example.com", (string)mail["From"]["Email"]);
        Assert.Equal("to@example.com", (string)mail["To"][0]["Email"]);
        Assert.EndsWith(" v" + PostInstall.PostInstall.AppVersion.ToString(3), (string)mail["Subject"]);
        Assert.Contains("boom", (string)mail["TextPart"]);
        var attached = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)mail["Attachments"][0]["Base64Content"]));
        Assert.Contains("started", attached);

        // After the first report has finished, a new crash must show the question again, so the
        // guard against a second report has been released.
        var later = false;
        WhenShown<Form>(box => { later = true; ButtonOf(box, DialogResult.No).PerformClick(); });
        OnUiThread(() => LogTransmit.UnhandledException(factory, "Crash", new Exception("later")));
        Assert.True(later);
    }

    [Fact]
    public void SendInternalErrors_mails_the_error_count_only_with_telemetry_on_and_a_complete_configuration()
    {
        var factory = new RALLEREXLogFactory(logs);
        var logger = factory.LogFactory.CreateLogger("Program");
        logger.LogError("internal");
        // With telemetry off, nothing is posted even though an error was logged.
        Global.Settings.TelemetryOption = TelemetryOptions.Off;
        LogTransmit.SendInternalErrors(factory).Wait();
        Assert.Empty(received);

        Global.Settings.TelemetryOption = TelemetryOptions.On;
        LogTransmit.SendInternalErrors(factory).Wait();
        // With telemetry on, one mail is posted, and its text reports the logger's current error
        // count.
        Assert.Contains("Error Count is now: " + LogUtils.Instance.ErrorCount, (string)received.Single()["Messages"][0]["TextPart"]);

        // The second report must attach a log that contains the error logged after the first one,
        // so each report reads the log afresh.
        logger.LogError("after the first report");
        LogTransmit.SendInternalErrors(factory).Wait();
        var attached = Convert.FromBase64String((string)received[1]["Messages"][0]["Attachments"][0]["Base64Content"]);
        Assert.Contains("after the first report", System.Text.Encoding.UTF8.GetString(attached));

        // After the shipped configuration is put back, no third mail arrives; the test relies on
        // that file not being complete enough for sending.
        File.WriteAllText(RALLEREXConfig.ConfigFile, shippedConfig);
        LogTransmit.SendInternalErrors(factory).Wait();
        Assert.Equal(2, received.Count);
    }
}
