/*
 * Appends timestamped entries to a per-day log file under the application base directory, and
 * appends access tokens to a token file there. Each method builds its path from
 * AppDomain.CurrentDomain.BaseDirectory and creates the folder and file when they are missing. It
 * then opens the file in append mode with ReadWrite sharing and writes using the system default
 * encoding. Any exception raised inside a method is caught and discarded.
 */
using System;
using System.IO;
using System.Text;

namespace CommonLibrary
{
    public class RecordLog
    {
        /// <summary>
        /// Writes a line of the form [yyyy-MM-dd HH:mm:ss], then the message on its own line.
        /// </summary>
        public static void Write(string msg)
        {
            try
            {
                String StartupPath = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory normally ends with a separator, so plain concatenation yields a
                // log folder inside it.
                String path = StartupPath + "log";
                // Uses one file per local calendar day, named yyyyMMdd.log.
                String fileName = DateTime.Now.ToString("yyyyMMdd") + ".log";
                String filePath = path + "\\" + fileName;

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (!File.Exists(filePath))
                {
                    using (FileStream fs = File.Create(filePath))
                    {
                        fs.Close();
                    }
                }

                // Append mode writes at the end of the file, and FileShare.ReadWrite lets other
                // handles keep the file open for reading or writing meanwhile.
                using (FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    // Encoding.Default depends on the runtime and system settings, so the file is
                    // not necessarily UTF-8.
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        sw.WriteLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]");
                        sw.WriteLine(msg);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same steps as the string overload, but writes ex.ToString(), which includes the
        /// exception type, message and stack trace.
        /// </summary>
        public static void Write(Exception ex)
        {
            try
            {
                String StartupPath = AppDomain.CurrentDomain.BaseDirectory;
                String path = StartupPath + "\\log";

                String fileName = DateTime.Now.ToString("yyyyMMdd") + ".log";
                String filePath = path + "\\" + fileName;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (!File.Exists(filePath))
                {
                    using (FileStream fs = File.Create(filePath))
                    {
                        fs.Close();
                    }
                }
                using (FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        sw.WriteLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]");
                        sw.WriteLine(ex.ToString());
                    }
                }
            }
            catch (Exception)
            {

            }

        }


        /// <summary>
        /// Appends the token as a single line with no timestamp to token.txt in the base directory.
        /// Earlier tokens stay in the file.
        /// </summary>
        public static void WirteToken(string accessToken)
        {
            try
            {
                String StartupPath = AppDomain.CurrentDomain.BaseDirectory;
                String fileName = "token.txt";

                String filePath = StartupPath + "\\" + fileName;

                if (!File.Exists(filePath))
                {
                    using (FileStream fs = File.Create(filePath))
                    {
                        fs.Close();
                    }
                }
                using (FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        sw.WriteLine(accessToken);
                    }
                }
            }
            catch (Exception)
            {

            }

        }
    }
}
