/*
 * Converts storage sizes between text with a unit and plain byte counts, using 1024 per step.
 * ConvertStorageToByte turns a number and unit such as "5 GB" into bytes. GetStorageWithUnit turns
 * a byte count into the largest unit it fits, with the raw count appended. Both log any exception
 * and return 0 or an empty string.
 */
using System;
using System.Linq;

namespace CloudInterfaces
{
    public class CStorageConverter
    {
        /// <summary>
        /// Reads the digits before the first space and scales them by the unit found anywhere in
        /// the text: "5 GB" gives 5 × 1024³ = 5368709120. With no unit, or an unknown one, the
        /// number comes back unchanged. A missing space, a non-integer such as "1.5 GB", or null
        /// all end in the catch and give 0.
        /// </summary>
        public static long ConvertStorageToByte(string strSize)
        {
            try
            {
                long lTotalStorageSize = Convert.ToInt64(strSize.Substring(0, strSize.IndexOf(' ')));

                if (strSize.Contains("PB"))
                {
                    // In the default unchecked context, a large size such as 9000 PB wraps past
                    // the range of long instead of throwing.
                    lTotalStorageSize = lTotalStorageSize * 1024 * 1024 * 1024 * 1024 * 1024;
                }
                else if (strSize.Contains("TB"))
                {
                    lTotalStorageSize = lTotalStorageSize * 1024 * 1024 * 1024 * 1024;
                }
                else if (strSize.Contains("GB"))
                {
                    lTotalStorageSize = lTotalStorageSize * 1024 * 1024 * 1024;
                }
                else if (strSize.Contains("MB"))
                {
                    lTotalStorageSize = lTotalStorageSize * 1024 * 1024;
                }
                else if (strSize.Contains("KB"))
                {
                    lTotalStorageSize = (lTotalStorageSize * 1024);
                }
                return lTotalStorageSize;
            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
            }
            return 0;
        }

        /// <summary>
        /// Null or "" gives "". Values below 1024, negatives included, stay in bytes. Anything from
        /// 1024⁵ bytes up is shown in PB.
        /// </summary>
        public static string GetStorageWithUnit(string strSize)
        {
            const int byteConversion = 1024;
            try
            {
                if(strSize == null || strSize == "")
                {
                    return "";
                }
                Int64 bytes = Convert.ToInt64(strSize);



                if (bytes < byteConversion) //bytes
                {
                    return bytes.ToString() + " bytes (" + strSize + " bytes)";
                }
                else
                {
                    // Each step shows the previous integer quotient over 1024, rounded to two
                    // places, so remainders from lower units are lost. "1536" gives "1.5 KB (1536
                    // bytes)". "1600000" divides to 1562, then 1562/1024 gives "1.53 MB (1600000
                    // bytes)".
                    double value = bytes;
                    bytes /= byteConversion;
                    if (bytes < byteConversion) //KB
                    {
                        return Math.Round(value / byteConversion, 2) + " KB (" + strSize + " bytes)";
                    }

                    value = bytes;
                    bytes /= byteConversion;
                    if (bytes < byteConversion) //MB
                    {
                        return Math.Round(value / byteConversion, 2) + " MB (" + strSize + " bytes)";
                    }
                    value = bytes;
                    bytes /= byteConversion;
                    if (bytes < byteConversion) //GB
                    {
                        return Math.Round(value / byteConversion, 2) + " GB (" + strSize + " bytes)";
                    }
                    value = bytes;
                    bytes /= byteConversion;
                    if (bytes < byteConversion) //TB
                    {
                        return Math.Round(value / byteConversion, 2) + " TB (" + strSize + " bytes)";
                    }
                    value = bytes;
                    return Math.Round(value / byteConversion, 2) + " PB (" + strSize + " bytes)";//PB
                }

            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
            }
            return "";
        }
    }
}
