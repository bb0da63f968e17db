/*
 * Collects machine and user facts through WMI queries and Environment properties and returns each
 * one as a string. Most methods catch every exception and return "unknow", but
 * GetTotalPhysicalMemory and GetDomain have no handler and let errors through. GetCpuID builds an
 * identifier from the processor ID plus the disk model it gets by calling GetDiskID.
 */
using System;
using System.Management;
using System.Security.Principal;

namespace ClientConfig
{
    public static class Computer
    {
        /// <summary>
        /// Joins the last enumerated processor's ProcessorId with the result of GetDiskID, or uses
        /// the disk result alone if the processor query throws, then strips spaces and hyphens.
        /// Because GetDiskID returns "unknow" on failure, that text can end up inside the ID.
        /// </summary>
        public static string GetCpuID()
        {
            string cpuid = "";
            try
            {
                //获取CPU序列号代码
                string cpuInfo = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // This is overwritten on each pass, so with several processors the last one
                    // wins.
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                }
                moc.Dispose();
                mc.Dispose();
                cpuid = cpuInfo + GetDiskID();
            }
            catch
            {
                cpuid = GetDiskID();
            }
            return cpuid.Replace(" ", "").Replace("-", "");
        }

        /// <summary>
        /// Returns the MAC of the first adapter with IP enabled, "" if there is none, or "unknow"
        /// on error.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                string macAddress = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc2 = mc.GetInstances();
                foreach (ManagementObject mo in moc2)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc2.Dispose();
                mc.Dispose();
                return macAddress;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// Returns the Model of the last disk enumerated, not a serial number, and "" when no disks
        /// are found.
        /// </summary>
        public static string GetDiskID()
        {
            try
            {
                //获取硬盘ID
                String HDid = "";
                ManagementClass mc = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    HDid = (string)mo.Properties["Model"].Value;
                }
                moc.Dispose();
                mc.Dispose();
                return HDid;
            }
            catch
            {
                return "unknow";
            }

        }
        /// <summary>
        /// Returns the first entry in the IpAddress array of the first IP-enabled adapter. A null
        /// or empty array makes the lookup throw, and the method then returns "unknow".
        /// </summary>
        public static string GetIPAddress()
        {
            try
            {
                String strIP = "";
                ManagementClass mc;
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        Array ar;
                        ar = (Array)(mo.Properties["IpAddress"].Value);
                        strIP = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc.Dispose();
                mc.Dispose();
                return strIP;
            }
            catch
            {
                return "unknow";
            }

        }
        /// <summary>
        /// Any exception from the property is turned into "unknow".
        /// </summary>
        public static string GetUserName()
        {
            try
            {
                return Environment.UserName;
            }
            catch
            {
                return "unknow";
            }

        }
        public static string GetComputerName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                return "unknow";
            }

        }
        /// <summary>
        /// Returns SystemType of the last Win32_ComputerSystem instance enumerated.
        /// </summary>
        public static string GetSystemType()
        {
            try
            {
                string st = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    st = mo["SystemType"].ToString();

                }
                moc.Dispose();
                mc.Dispose();
                return st;
            }
            catch
            {
                return "unknow";
            }

        }
        /// <summary>
        /// Total physical memory in bytes as a decimal string; any WMI error propagates to the
        /// caller.
        /// </summary>
        public static string GetTotalPhysicalMemory()
        {
            string st = "";
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                st = mo["TotalPhysicalMemory"].ToString();

            }
            moc.Dispose();
            mc.Dispose();
            return st;
        }
        /// <summary>
        /// Returns the domain name of the user running the process.
        /// </summary>
        public static string GetDomain()
        {
            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            return Environment.UserDomainName;
        }
    }
}
