using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Ralronix.CLR.FileTransfer
{
	/// <summary>
	/// The server half of FtpHelper: each call is one request, made with the framework's
	/// FtpWebRequest, to the FTP server at IPAddress ("host" or "host:port") as Username/Password.
	/// </summary>
	public partial class FtpHelper
	{
		#region Fields
		string m_lastFtpError = "";

		// One line of a Unix-style LIST reply: type and rights, links, owner, group, size, date, name.
		static readonly Regex s_listLine = new Regex(
			@"^(?<type>[-dl])\S+\s+\d+\s+\S+\s+\S+\s+(?<size>\d+)\s+\S+\s+\S+\s+\S+\s(?<name>.+)$");
		#endregion

		#region Helper Methods
		[DllImport("wininet.dll")]
		static extern int InternetCloseHandle(IntPtr hInternet);

		void CreateDirectoryHelper(string path)
		{
			try
			{
				using (CreateRequest(path, WebRequestMethods.Ftp.MakeDirectory).GetResponse())
				{
				}
			}
			catch (WebException ex)
			{
				SetLastFtpError(ex);
				ThrowLastFtpError("CreateDirectory", "path", path);
			}
		}

		/// <summary>
		/// Lists one remote folder; the listing is a transfer, so each entry read raises
		/// TransferProgress and a handler may cancel it.
		/// </summary>
		List<IFtpFileInfo> ListDirectoryHelper(string path)
		{
			List<string> lines = new List<string>();
			try
			{
				// The trailing slash makes the server list the folder's contents.
				FtpWebRequest request = CreateRequest(path.TrimEnd('/') + "/", WebRequestMethods.Ftp.ListDirectoryDetails);
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						lines.Add(line);
					}
				}
			}
			catch (WebException ex)
			{
				SetLastFtpError(ex);
				ThrowLastFtpError("ListDirectory", "path", path);
			}

			List<IFtpFileInfo> list = new List<IFtpFileInfo>();
			int i = 0;
			while (i < lines.Count)
			{
				Match match = s_listLine.Match(lines[i]);
				string name = match.Groups["name"].Value;
				if (match.Success && name != "." && name != "..")
				{
					int size;
					int.TryParse(match.Groups["size"].Value, out size);
					list.Add(new FtpFileInfo(path, name, match.Groups["type"].Value == "d", size));
				}
				++i;
				RaiseProgressEvent(path, i, lines.Count);
			}
			return list;
		}

		FtpWebRequest CreateRequest(string path, string method)
		{
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + m_ipAddress + "/" + path.TrimStart('/').Replace("%", "%25").Replace("#", "%23")));
			request.Method = method;
			if (m_username != null)
			{
				request.Credentials = new NetworkCredential(m_username, m_password);
			}
			return request;
		}

		/// <summary>
		/// Keeps the server's reply to the failed request (or the failure's own text when no reply
		/// came) for GetLastFtpError.
		/// </summary>
		void SetLastFtpError(WebException ex)
		{
			FtpWebResponse response = ex.Response as FtpWebResponse;
			string reply = response != null ? response.StatusDescription : null;
			m_lastFtpError = (reply ?? ex.Message).Trim();
		}

		string GetLastFtpError()
		{
			return m_lastFtpError;
		}
		#endregion
	}
}
