/*
 * Reports application errors to the user and by email. On an unhandled exception,
 * UnhandledException logs it, closes the log factory, copies the newest log file into an
 * Error_Logs folder under a timestamped name, and asks whether to email it. SendInternalErrors
 * mails the newest log without asking when telemetry is on and no error dialog is showing. Both
 * paths go through SendErrorEmail, which posts the log as a base64 attachment to the Mailjet v3.1
 * send resource and returns a message for display. The shared static flag suppresses nested
 * dialogs and automatic sends while a dialog is open.
 */
namespace ZenriVel.CommonControls;

using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZenriVel.DotNetShared;
using ZenriVel.DotNetShared.Online;
using Mailjet.Client;
using Mailjet.Client.Resources;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

public static class LogTransmit
{
    /// <summary>
    /// Set for the whole run of UnhandledException, including while its dialogs wait for the user,
    /// and cleared in its finally block; SendInternalErrors also checks it.
    /// </summary>
    private static bool _unhandledExceptionOpen;
    /// <summary>
    /// The {0} slot receives either the HTTP status code or an exception message.
    /// </summary>
    private const string SendFailed = "Uh Oh! Something happened while trying to send the error message! ({0})\n\nBut we tried! ";

    public static async Task UnhandledException(RALLEREXLogFactory rallerexLogFactory, string exceptionType, Exception e, string? messageLine2 = null)
    {
        if (_unhandledExceptionOpen)
            return; // don't open more than one dialog at once

        _unhandledExceptionOpen = true;

        try
        {
            var message = e.ToString();

            var logger = rallerexLogFactory.LogFactory.CreateLogger(nameof(LogTransmit));
            logger.LogError(exceptionType + " " + message);

            // The factory is closed before the newest log file is located, copied and read; no
            // further logging goes through it in this method.
            rallerexLogFactory.Close();

            //Get the latest logfile so people can email as needed
            var latestLogFilepath = rallerexLogFactory.GetNewestLogfile();
            var logFileDir = Path.GetDirectoryName(latestLogFilepath);
            var messageText = "An Error occurred.\n";

            // Without a log file or its directory only the short text is shown and the method
            // returns; the finally block still clears the flag.
            if (latestLogFilepath == null || string.IsNullOrEmpty(logFileDir))
            {
                FlexibleMessageBox.Show(messageText, Application.ProductName);
                return;
            }

            var extension = Path.GetExtension(latestLogFilepath);
            var filename = Path.GetFileNameWithoutExtension(latestLogFilepath);
            // The format adds an underscore and twelve digits (month, day, two-digit year, hour,
            // minute, second), so app.log is copied as app_ plus those digits, then .log.
            var timestamp = DateTime.Now.ToString("_MMddyyHHmmss");

            var logFilepath = Path.Combine(logFileDir, "Error_Logs", filename + timestamp + extension);
            Directory.CreateDirectory(Path.GetDirectoryName(logFilepath)!);
            // Overwrite is allowed, so a second copy made within the same second replaces the
            // first.
            File.Copy(latestLogFilepath, logFilepath, true);

            if (!string.IsNullOrEmpty(messageLine2))
                messageText += messageLine2 + "\n";

            messageText +=
                $"Sorry about that. The error has been logged and we will look into if.\n\nThe log file is here in case you need it: {logFilepath}";

            //Ask the user if they want to email the logfile
            var result = FlexibleMessageBox.Show(
                messageText,
                Application.ProductName, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                // The mail attaches the newest log itself, not the Error_Logs copy, and carries
                // the exception text as its body; the returned status text is shown in a second
                // box.
                FlexibleMessageBox.Show(await SendErrorEmail(message, latestLogFilepath), Application.ProductName); // we can await here because UI has returned
            }
        }
        catch (Exception)
        {
            //Do nothing, we dont care about this error, we are already dealing with another error
        }
        finally
        {
            _unhandledExceptionOpen = false;
        }
    }


    public static async Task SendInternalErrors(RALLEREXLogFactory rallerexLogFactory)
    {
        // Skipped while the error dialog is open or unless telemetry is On. The result text of
        // SendErrorEmail is discarded here, so failures are silent.
        if (!_unhandledExceptionOpen && Global.Settings.TelemetryOption == TelemetryOptions.On)
        {
            rallerexLogFactory.Close();

            var latestLogFilepath = rallerexLogFactory.GetNewestLogfile();
            if (latestLogFilepath != null)
            {
                var messageText = $"(this notification is automatically generated when RALLEREX internal error counter increments) Error Count is now: {LogUtils.Instance.ErrorCount}";
                await SendErrorEmail(messageText, latestLogFilepath).ConfigureAwait(false);
            }
        }
    }
    
    private static async Task<string> SendErrorEmail(string messageText, string logFilepath)
    {
        // Returned unchanged when the config is missing or any of the four required Mailjet or
        // address fields is empty, so no request is sent.
        var result = "Unknown Form";

        try
        {
            var config = RALLEREXConfig.LoadConfig();
            if (config == null || string.IsNullOrEmpty(config.MailjetApiKey) ||
                string.IsNullOrEmpty(config.MailjetSecretKey) ||
                string.IsNullOrEmpty(config.CrashReportFromEmail) ||
                string.IsNullOrEmpty(config.CrashReportToEmail)) return result;


            // The mail subject is the product name followed by " v" and the version.
            var productName = Application.ProductName + " v" + CommonControls.PostInstall.PostInstall.AppVersionPublic;

            var bytes = await File.ReadAllBytesAsync(logFilepath).ConfigureAwait(false);
            var logFileContent = Convert.ToBase64String(bytes);
            var filename = Path.GetFileName(logFilepath);
            // Filenames containing _WARN3_ in any letter case are attached as HTML, all others as
            // plain text.
            var attachmentType = filename.Contains("_WARN3_",StringComparison.OrdinalIgnoreCase) ? "text/html" : "text/plain";

            var client = new MailjetClient(config.MailjetApiKey, config.MailjetSecretKey);
            var requestCrash = new MailjetRequest
                {
                    Resource = SendV31.Resource,
                }.Property(Send.Messages, new JArray {
                    new JObject {
                        { "From", new JObject {
                            { "Email", config.CrashReportFromEmail },
                            { "Name", config.CrashReportFromName }
                        }},
                        { "To", new JArray
                        {
                            new JObject {
                                {
                                    "Email", config.CrashReportToEmail
                                }, {
                                    "Name", config.CrashReportToName
                                }
                            }}},
                        { "Subject", productName },
                        { "TextPart", messageText },
                        { "Attachments", new JArray {
                            new JObject {
                                { "ContentType", attachmentType },
                                { "Filename", filename },
                                { "Base64Content", logFileContent }
                            }
                        }
                    }}});
            
            var response = await client.PostAsync(requestCrash).ConfigureAwait(false);
            // A non-success response yields the failure text with the status code filled in.
            result = response.IsSuccessStatusCode ? "Thank you! The error has been sent.\n\nSorry about all of that :-(" : string.Format(SendFailed, response.StatusCode);
        }
        catch (Exception e)
        {
            // Any exception from loading the config, reading the file or posting becomes the
            // failure text with the exception message, so the caller always gets a string.
            result = string.Format(SendFailed, e.Message);
        }

        return result;
    }
}
