using System;
using System.IO;
using System.Reflection;
using System.Data;
using System.Diagnostics;
using System.Xml;

namespace TestDox.Core.Utility
{
    static class AutoUpdater
    {
        /// <summary>
        /// Returns the remote info only when its build number is higher than the entry assembly's
        /// file build number. Any failure, such as no network or a malformed file, yields null, the same
        /// as no update.
        /// </summary>
        internal static LatestVersionInfo CheckForUpdate(string baseUrl)
        {
            try
            {
                int currentBuild = GetBuildNumber();

                LatestVersionInfo latestVersionInfo = GetLatestVersionInfo(baseUrl);

                // This is a very light weight version checking method, so only check for new Build
                if (currentBuild < latestVersionInfo.CurrentBuild)
                {
                    return latestVersionInfo;
                }

                return null;
            }
            catch
            {
                // No updates
                return null;
            }            
        }

        private static LatestVersionInfo GetLatestVersionInfo(string baseUrl)
        {
            string url = GetVersionCheckUrl(baseUrl);

            DataSet ds = new DataSet();

            // DTDs are prohibited, so the remote XML cannot declare entities or pull in external
            // content.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
            using (XmlReader reader = XmlReader.Create(url, settings))
            {
                ds.ReadXml(reader);
            }

            // Expect a single table with 1 row
            if (ds.Tables.Count != 1)
            {
                throw new InvalidDataException();
            }

            DataTable dt = ds.Tables[0];

            if (dt.TableName != "product")
            {
                throw new InvalidDataException();
            }

            if (dt.Rows.Count != 1)
            {
                throw new InvalidDataException();
            }

            DataRow dr = dt.Rows[0];

            // A missing column or a non-numeric build also throws here and ends as null.
            LatestVersionInfo latestInfo = new LatestVersionInfo()
            {
                CheckMajor = int.Parse(dr["checkMajor"].ToString()),
                CheckProductName = dr["checkProductName"].ToString(),
                CurrentBuild = int.Parse(dr["currentBuild"].ToString()),
                Message = dr["message"].ToString()
            };

            return latestInfo;
        }

        private static string GetVersionCheckUrl(string baseUrl)
        {            
            string identifier = GetApplicationIdentifier();

            string url = string.Format("{0}/{1}/version.xml", baseUrl, identifier);

            return url;
        }

        private static string GetApplicationIdentifier()
        {
            Assembly currentAssembly = Assembly.GetEntryAssembly();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(currentAssembly.Location);

            // Uses the entry assembly's original file name, lower-cased and without extension, so
            // "Tool.exe" becomes "tool".
            string name = Path.GetFileNameWithoutExtension(info.OriginalFilename).ToLower();
            return string.Format("{0}/{1}", name, info.ProductMajorPart);
        }

        private static int GetBuildNumber()
        {
            // The build number comes from the entry assembly, whose version file the URL names.
            Assembly currentAssembly = Assembly.GetEntryAssembly();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(currentAssembly.Location);

            return info.FileBuildPart;
        }
    }
}
