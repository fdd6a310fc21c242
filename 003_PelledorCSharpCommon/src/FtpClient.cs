using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// FTP client for a unit's file system. Every call is one request to Server, relative to the
    /// directory ChangeDir selected. GetFileList splits the name list at each line end, so its last
    /// entry is the empty text after the final name.
    /// </summary>
    public class FtpClient
    {
        private string directory = "/";

        public string Server { get; set; }

        /// <summary>
        /// Logs in anonymously and asks for the working directory, so an unreachable server throws
        /// here.
        /// </summary>
        public void Login()
        {
            Request(WebRequestMethods.Ftp.PrintWorkingDirectory, "").Close();
        }

        public void ChangeDir(string dir)
        {
            directory = dir.EndsWith("/") ? dir : dir + "/";
        }

        public string[] GetFileList()
        {
            using (StreamReader reader = new StreamReader(Request(WebRequestMethods.Ftp.ListDirectory, "").GetResponseStream()))
                return reader.ReadToEnd().Replace("\r", "").Split('\n');
        }

        public void DeleteFile(string fileName)
        {
            Request(WebRequestMethods.Ftp.DeleteFile, fileName).Close();
        }

        /// <summary>
        /// Stores the local file under its own name in the current directory.
        /// </summary>
        public void Upload(string path)
        {
            FtpWebRequest request = CreateRequest(WebRequestMethods.Ftp.UploadFile, Path.GetFileName(path));
            using (Stream file = File.OpenRead(path))
            using (Stream stream = request.GetRequestStream())
                file.CopyTo(stream);
            GetResponse(request).Close();
        }

        /// <summary>
        /// Requests do not keep their connection open, so nothing is left to release.
        /// </summary>
        public void Close()
        {
        }

        private FtpWebResponse Request(string method, string fileName)
        {
            return GetResponse(CreateRequest(method, fileName));
        }

        private FtpWebRequest CreateRequest(string method, string fileName)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + Server + directory + fileName);
            request.Method = method;
            request.KeepAlive = false;
            return request;
        }

        /// <summary>
        /// A failure to reach the server is thrown as the SocketException under it, as a
        /// socket-level client would.
        /// </summary>
        private static FtpWebResponse GetResponse(FtpWebRequest request)
        {
            try
            {
                return (FtpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.InnerException is SocketException)
            {
                throw e.InnerException;
            }
        }
    }
}
