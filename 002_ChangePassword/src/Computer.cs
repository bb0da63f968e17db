/*
 * Collects hardware and session details through WMI queries and Environment properties. Most
 * methods catch every exception and return "unknow" instead. GetTotalPhysicalMemory and GetDomain
 * let errors reach the caller, and GetCpuID falls back to the disk model. Where WMI lists several
 * instances, some methods keep the last one and the network methods stop at the first adapter with
 * IP enabled.
 */
using System;
using System.Management;


namespace ChangePassword
{
    /// <summary>
    /// 计算机信息获取类
    /// 
    /// </summary>
    public static class Computer
    {
        /// <summary>
        /// 获取cpu序列号
        /// 无论是win32api还是wmi都不太靠的住 注意区分
        /// </summary>
        /// <returns></returns>
        public static string GetCpuID()
        {
            string cpuinfo = "";
            try
            {
                string cpu = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // With several processor entries, only the last ProcessorId is kept.
                    cpu = mo.Properties["ProcessorId"].Value.ToString();
                }
                moc = null;
                mc = null;

                // The id joins the CPU id and the disk model. For processor "ABC" and disk "X-1
                // Y", the result is "ABCX1Y" once the spaces and dashes are removed below.
                cpuinfo = cpu + GetDiskID();
            }
            catch
            {
                // If the processor query throws, the id is the disk model alone, which may itself
                // be "unknow".
                cpuinfo = GetDiskID();
            }

            return cpuinfo.Replace(" ", "").Replace("-", "");// CpuID+硬盘型号
        }

        /// <summary>
        /// 获取网卡硬件地址
        /// 
        /// 注意使用前开启WMI
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress()
        {
            try
            {
                string mac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Takes the first adapter with IP enabled. If none exists, the result is an
                    // empty string, not "unknow".
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return mac;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取硬盘型号
        /// 
        /// 注意使用前开启WMI
        /// </summary>
        /// <returns></returns>
        public static String GetDiskID()
        {
            try
            {
                String HDid = "";
                ManagementClass mc = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Each drive overwrites the previous one, so the model of the last drive
                    // listed is returned.
                    HDid = (string)mo.Properties["Model"].Value;
                }
                moc = null;
                mc = null;
                return HDid;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取IP地址
        /// 
        /// 注意使用前开启WMI
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress()
        {
            try
            {
                String st = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        // Returns only the first entry of that adapter's address array.
                        Array ar = (Array)(mo.Properties["IpAddress"].Value);
                        st = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return st;
            }
            catch
            {
                return "unknow";
            }
        }



        /// <summary>
        /// 获取登录用户名
        /// 
        /// </summary>
        public static string GetUserName()
        {
            try
            {
                return System.Environment.UserName;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取计算机名称
        /// </summary>
        public static string GetComputerName()
        {
            try
            {
                return System.Environment.MachineName;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取系统类型
        /// 
        /// 注意使用前开启WMI
        /// </summary>
        public static string GetSystemType()
        {
            try
            {
                System.String st = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // With several instances, the last one's value is returned.
                    st = mo["SystemType"].ToString();
                }
                moc = null;
                mc = null;
                return st;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取物理内存
        /// 
        /// 注意使用前开启WMI
        /// </summary>
        /// <returns></returns>
        public static string GetTotalPhysicalMemory()
        {
            System.String st = "";
            // There is no try here, so WMI failures propagate to the caller.
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                st = mo["TotalPhysicalMemory"].ToString();
            }
            moc = null;
            mc = null;
            return st;
        }

        /// <summary>
        /// 获取当前域名
        /// </summary>
        /// <returns></returns>
        public static string GetDomain()
        {
            System.Security.Principal.WindowsIdentity.GetCurrent();
            // Returns the domain of the current user's logon, which is the machine name for a
            // local account.
            return System.Environment.UserDomainName;
        }

    }
}
