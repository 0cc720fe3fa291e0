/*
 * Defines a class with one public boolean flag and an empty constructor.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using EventHandler = System.EventHandler;

namespace RensaTec
{
    public class CLogSetting
    {
        /// <summary>
        /// Starts false; any caller may set it directly.
        /// </summary>
        public bool IsLogSetting = false;
      
        public CLogSetting()
        {

        }
    }
}
