/*
 * Cleans file and folder names for the local file system and, for files, avoids landing on an
 * existing one. Replace swaps each listed character for an underscore in every path segment after
 * the first. When type is "file" in any letter case, it then adds a counter to the name until no
 * file exists at that path. The public ReplaceInvalidChar overload works on a single name and
 * replaces slashes as well.
 */
using System;
using System.IO;
using System.Linq;

namespace CloudInterfaces
{
    public class Validator
    {
        /// <summary>
        /// The base name is taken once, before the loop, so counters don't stack. If report.txt
        /// exists it tries report0.txt, then report1.txt, and so on.
        /// </summary>
        private void PrepareFileName(ref string strFileName)
        {
            int iCount = 0;
            string strBaseName = Path.GetFileNameWithoutExtension(strFileName);
            while (File.Exists(strFileName))
            {
                string strToPath = Path.GetDirectoryName(strFileName);
                string strFileNameTemp = Path.GetFileNameWithoutExtension(strFileName);
                string extension = Path.GetExtension(strFileName);

                strFileNameTemp = strBaseName + (iCount++).ToString() + extension;
                strFileName = Path.Combine(strToPath, strFileNameTemp);
            }
        }

        /// <summary>
        /// A null type throws. The default character set leaves out slashes because they separate
        /// the segments.
        /// </summary>
        public void Replace(ref string strFileName, string type, string strReplaceTo = "*:?<>|\"", string strReplaceBy = "_")
        {
            ReplaceInvalidChar(strReplaceBy, strReplaceTo, ref strFileName);

            if (type.ToLower() == "file")
            {
                PrepareFileName(ref strFileName);
            }

        }

        /// <summary>
        /// Segment 0 is left as it is, so a drive such as "C:" keeps its colon: C:\a:b\c?.txt
        /// becomes C:\a_b\c_.txt. The segments are then rejoined with the same separator.
        /// </summary>
        private void ReplaceInvalidChar(string strReplaceBy, string strReplaceTo, ref string strFileName)
        {
            char cSeparator = Path.DirectorySeparatorChar;
            string[] strFilenameSplit = strFileName.Split(cSeparator);
            for (int i = strFilenameSplit.Length - 1; i >= 1; i--)
            {
                for (int j = 0; j < strReplaceTo.Length; j++)
                {
                    if (strFilenameSplit[i].Contains(strReplaceTo[j]))
                    {
                        strFilenameSplit[i] = strFilenameSplit[i].Replace(strReplaceTo[j].ToString(), strReplaceBy);
                    }
                }
            }
            strFileName = string.Empty;
            
            for (int iFileNameCount = 0; iFileNameCount < strFilenameSplit.Length; iFileNameCount++)
            {
                if (iFileNameCount == (strFilenameSplit.Length - 1))
                {
                    strFileName += strFilenameSplit[iFileNameCount];
                }
                else
                {
                    strFileName += strFilenameSplit[iFileNameCount] + Path.DirectorySeparatorChar;
                }
            }
        }

        /// <summary>
        /// Every listed character becomes an underscore, so a/b:c gives a_b_c.
        /// </summary>
        public void ReplaceInvalidChar(ref string folderOrFileName, string strReplaceTo = "*:?<>|\\/\"")
        {
            for (int j = 0; j < strReplaceTo.Length; j++)
            {
                if (folderOrFileName.Contains(strReplaceTo[j]))
                {
                    folderOrFileName = folderOrFileName.Replace(strReplaceTo[j].ToString(), "_");
                }
            }
        }
    }
}
