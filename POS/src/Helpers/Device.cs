/*
 * Builds a machine code from WMI hardware queries, and builds a user-agent string that names the
 * app, its version, the OS and the host name. MachineCode is computed once, when the class is
 * first used, as the disk serial followed by the CPU ID.
 */
using System;
using System.Linq;
using System.Management;

namespace POS.Helpers
{
    public static class Device
    {
        public static string MachineCode = GetHDDSerialNo() + GetCpuId();

        private static string GetCpuId()
        {
            string retVal = string.Empty;
            // Only the first processor returned is read, and if there are no results the ID stays
            // empty.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select ProcessorID From Win32_processor");
            foreach (ManagementObject mo in searcher.Get().Cast<ManagementObject>())
            {
                retVal = mo["ProcessorID"].ToString();
                break;
            }
            return retVal.Replace(" ", string.Empty);
        }
        private static string GetHDDSerialNo()
        {
            string retVal = string.Empty;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            foreach (ManagementObject wmi_HD in searcher.Get().Cast<ManagementObject>())
            {
                // Disks without a serial are skipped, so the first disk that has one is used.
                // Spaces are removed before the value is returned.
                if (wmi_HD["SerialNumber"] != null)
                {
                    retVal += wmi_HD["SerialNumber"]?.ToString();
                    break;
                }
            }
            return retVal.Replace(" ", string.Empty);
        }

        public static string GetUserAgent()
        {
            return $"{Properties.Resources.AppDisplayName}/{App.Version} ({Environment.OSVersion}, {Environment.MachineName})";
        }

    }
}
