/*
 * Finds whether the WebView2 Runtime is registered by scanning the per-client subkeys under the
 * Edge update "Clients" registry key, first machine-wide and then for the current user. The two
 * methods differ only in the machine-wide path: one reads the WOW6432Node view, the other the
 * plain SOFTWARE path, while both use the same current-user path. Each returns true at the first
 * subkey whose "name" value equals the runtime's display name, and false when nothing matches. Any
 * exception is logged and also yields false. No state is kept, so the methods can be called in any
 * order.
 */
using CloudInterfaces;
using Microsoft.Win32;

namespace DropBoxImplementation
{
    //Check for MicroSoft WebView2 Runtime Download Link is : https://developer.microsoft.com/en-us/microsoft-edge/webview2/
    public class CDropBoxAuthServicesCheck
    {

        /// <summary>
        /// Searches HKLM under WOW6432Node, then HKCU, stopping at the first match.
        /// </summary>
        public bool WebViewIsInstalled64()
        {
            try
            {
                //check if it is installed
                string _path = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients";
                // The current-user path carries no WOW6432Node segment and is identical in both
                // methods.
                string _pathUser = @"Software\Microsoft\EdgeUpdate\Clients";

                //access the key
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_path))
                {
                    // OpenSubKey returns null for an absent key, so a missing machine-wide key
                    // falls through to the current-user search instead of throwing.
                    if (key != null)
                    {
                        //access the client(s)
                        foreach (string cli in key.GetSubKeyNames())
                        {
                            // Each subkey under Clients is one registered client, and only its
                            // "name" value is tested, by exact case-sensitive string equality.
                            RegistryKey c = key.OpenSubKey(cli);

                            //see if WebView2 Runtime exists
                            if (c.GetValue("name") != null 
                                && c.GetValue("name").ToString() == "Microsoft Edge WebView2 Runtime")
                            {
                                //good, it is installed
                                return true;
                            }
                        }
                    }
                }

                // Reached only when the machine-wide search found nothing, so a runtime registered
                // just for the current user is still detected.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_pathUser))
                {
                    if (key != null)
                    {
                        //access the client(s)
                        foreach (string cli in key.GetSubKeyNames())
                        {
                            RegistryKey c = key.OpenSubKey(cli);

                            //see if WebView2 Runtime exists
                            if (c.GetValue("name") != null
                                && c.GetValue("name").ToString() == "Microsoft Edge WebView2 Runtime")
                            {
                                //good, it is installed
                                return true;
                            }
                        }
                    }
                }

                //not installed, return false
                return false;
            }
            catch (System.Exception ex)
            {
                // Messages are joined outer to innermost with no separator. Because ex is
                // reassigned in the loop, the stack trace logged below belongs to the innermost
                // exception.
                string strErroMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErroMsg +=  ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErroMsg, ex.StackTrace, System.DateTime.Now));
                // A registry failure is reported as false, the same result as an absent runtime,
                // so callers cannot tell the two apart.
                return false;
            }
        }
        /// <summary>
        /// Same search as WebViewIsInstalled64, except the machine-wide key is read from SOFTWARE
        /// directly rather than through WOW6432Node.
        /// </summary>
        public bool WebViewIsInstalled32()
        {
            try
            {
                //check if it is installed
                string _path = @"SOFTWARE\Microsoft\EdgeUpdate\Clients";
                string _pathUser = @"Software\Microsoft\EdgeUpdate\Clients";

                //access the key
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(_path))
                {
                    if (key != null)
                    {
                        //access the client(s)
                        foreach (string cli in key.GetSubKeyNames())
                        {
                            RegistryKey c = key.OpenSubKey(cli);

                            //see if WebView2 Runtime exists
                            if (c.GetValue("name") != null
                                && c.GetValue("name").ToString() == "Microsoft Edge WebView2 Runtime")
                            {
                                //good, it is installed
                                return true;
                            }
                        }
                    }
                }

                // Same current-user fallback as in the 64-bit method, consulted only after the
                // machine-wide key yields no match.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_pathUser))
                {
                    if (key != null)
                    {
                        //access the client(s)
                        foreach (string cli in key.GetSubKeyNames())
                        {
                            RegistryKey c = key.OpenSubKey(cli);

                            //see if WebView2 Runtime exists
                            if (c.GetValue("name") != null
                                && c.GetValue("name").ToString() == "Microsoft Edge WebView2 Runtime")
                            {
                                //good, it is installed
                                return true;
                            }
                        }
                    }
                }

                //not installed, return false
                return false;
            }
            catch (System.Exception ex)
            {
                string strErroMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErroMsg += ex.Message;
                }
                // Logs the joined messages, the innermost stack trace and the current local time
                // in one line.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErroMsg, ex.StackTrace, System.DateTime.Now));
                return false;
            }
        }

    }
}
