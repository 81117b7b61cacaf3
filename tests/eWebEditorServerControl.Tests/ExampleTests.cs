using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace eWebEditorServerControl.Tests
{
	#region ExampleTests
	/// <summary>
	/// Starts the example as a user does (example/run) and goes through its page over HTTP: the editor's
	/// rendering, then a postback that takes the edited HTML back into Value.
	/// </summary>
	public class ExampleTests
	{
		private const string PageUrl = "http://127.0.0.1:8080/Default.aspx";

		[Fact]
		public void PageRendersTheEditorAndTakesThePostedHtmlBack()
		{
			StringBuilder log = new StringBuilder();
			Process run = StartExample(log);
			try
			{
				WebClient client = new WebClient();
				client.Encoding = Encoding.UTF8;
				string page = GetPage(client, log);

				Assert.Contains("<input type=\"hidden\" id=\"Editor1\" name=\"Editor1\" value=\"\" />", page);
				Assert.Matches("<iframe id=\"Editor1_Frame\" src=\"/ewebeditor/ewebeditor\\.htm\\?id=Editor1&style=office2003&[^\"]*\" width=\"600px\" height=\"300px\"", page);

				NameValueCollection form = new NameValueCollection();
				// The postback sends back the page's own state fields, so ASP.NET treats it as a
				// postback of this page and raises Save's click.
				form["__VIEWSTATE"] = HiddenValue(page, "__VIEWSTATE");
				form["__EVENTVALIDATION"] = HiddenValue(page, "__EVENTVALIDATION");
				form["Save"] = "Save";
				// The Chinese text checks the UTF-8 round trip, and the & and tags check that the
				// value is HTML-encoded.
				form["Editor1"] = "<p>你好 & <b>world</b></p>";
				string saved = Encoding.UTF8.GetString(client.UploadValues(PageUrl, form));

				// <, > and & are encoded; 你好 comes back unchanged.
				string encoded = "&lt;p&gt;你好 &amp; &lt;b&gt;world&lt;/b&gt;&lt;/p&gt;";
				Assert.Contains("<input type=\"hidden\" id=\"Editor1\" name=\"Editor1\" value=\"" + encoded + "\" />", saved);
				Assert.Contains("<div id=\"Saved\">" + encoded + "</div>", saved);
			}
			finally
			{
				// The negative id signals the whole process group that setsid gave example/run, so
				// the servers it started stop too and do not keep port 8080 for the next run.
				Process.Start("kill", "-TERM -- -" + run.Id).WaitForExit();
				run.WaitForExit(10000);
			}
		}

		/// <summary>
		/// Runs example/run from the repo's root in a process group of its own, so that one signal stops it all.
		/// </summary>
		private static Process StartExample(StringBuilder log)
		{
			DirectoryInfo root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(root.FullName, "example", "run")))
				root = root.Parent;

			ProcessStartInfo start = new ProcessStartInfo("setsid", "example/run");
			start.WorkingDirectory = root.FullName;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			Process run = Process.Start(start);
			// The two handlers run on separate threads, so the log is locked. At stream end e.Data
			// is null, which adds an empty line.
			run.OutputDataReceived += (sender, e) => { lock (log) log.AppendLine(e.Data); };
			run.ErrorDataReceived += (sender, e) => { lock (log) log.AppendLine(e.Data); };
			run.BeginOutputReadLine();
			run.BeginErrorReadLine();
			return run;
		}

		/// <summary>
		/// Waits, up to three minutes, for the build, the servers and the page's first compilation.
		/// </summary>
		private static string GetPage(WebClient client, StringBuilder log)
		{
			DateTime end = DateTime.Now.AddMinutes(3);
			while (true)
			{
				try
				{
					return client.DownloadString(PageUrl);
				}
				catch (WebException) when (DateTime.Now < end)
				{
					Thread.Sleep(1000);
				}
				catch (WebException e)
				{
					lock (log) throw new Exception("example/run did not serve the page:\n" + log, e);
				}
			}
		}

		private static string HiddenValue(string page, string id)
		{
			// Gives an empty string when the field is missing.
			return Regex.Match(page, "id=\"" + id + "\" value=\"([^\"]*)\"").Groups[1].Value;
		}
	}
	#endregion
}
