/*
 * Static wrapper that creates a directory path, with any missing parent directories, through
 * Directory.CreateDirectory.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace ResUpdate
{
    public class ResUpdateUtils
    {
        public ResUpdateUtils()
        {
        }

        public static void CreateDirectory(string directoryName)
        {
            Directory.CreateDirectory(directoryName);
        }
    }
}
