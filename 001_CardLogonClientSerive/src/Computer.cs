/*
 * Reads facts about the local machine: host name, user and domain, IP and MAC address, disk model,
 * CPU identifier, system type and memory size. The WMI readers query one class through
 * ManagementClass and take a property from its instances. GetMacAddress, GetDiskID, GetIPAddress
 * and GetSystemType turn any error into the text "unknow"; GetTotalPhysicalMemory catches nothing.
 * The IP and MAC that DataConn writes into login records come from GetMacByNetworkInterface, which
 * uses NetworkInterface rather than WMI. GetCpuID builds its identifier partly from GetDiskID's
 * result.
 */
using System;
using System.Management;
using System.Net;
using System.Security.Principal;
using System.Net.NetworkInformation;

namespace CardLogonClientSerive
{
    class Computer
    {
        /// <summary>
        /// 获取计算机名
        /// </summary>
        /// <returns>计算机名</returns>
        public static string GetComputerName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// 获取本机MAC地址
        /// </summary>
        /// <returns>MAC地址</returns>
        public static string GetMacAddress()
        {
            try
            {
                //返回MAC地址
                string strMac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();

                //用来获取当前系统中第一个可用的网卡MAC地址
                //防止首个网卡没有MAC地址而发生异常
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        // If the adapter reports no MacAddress, ToString throws and the catch
                        // returns "unknow"; with no IP-enabled adapter the result stays empty.
                        strMac = mo["MacAddress"].ToString();
                        break;
                    }
                }

                moc.Dispose();
                mc.Dispose();

                return strMac;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>硬盘ID</returns>
        public static string GetDiskID()
        {
            try
            {
                string strDiskId = "";
                ManagementClass mc = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = mc.GetInstances();
                // Each pass overwrites the result, so the model of the last drive WMI enumerates
                // wins; no drives gives an empty string, and a missing Model passes through the
                // cast as null.
                foreach (ManagementObject mo in moc)
                {
                    strDiskId = (string)mo.Properties["Model"].Value;
                }

                moc.Dispose();
                mc.Dispose();

                return strDiskId;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 取得IP地址
        /// </summary>
        /// <returns>IP地址</returns>
        public static string GetIPAddress()
        {
            try
            {
                string strIP = "";
                ManagementClass MC = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection MOC = MC.GetInstances();
                foreach (ManagementObject MO in MOC)
                {
                    if ((bool)MO["IPEnabled"])
                    {
                        System.Array ar;
                        // IpAddress is an array of the adapter's addresses; only its first entry
                        // is returned, whatever address family it holds.
                        ar = (System.Array)(MO.Properties["IpAddress"].Value);
                        strIP = ar.GetValue(0).ToString();
                        break;
                    }
                }

                MOC.Dispose();
                MC.Dispose();

                return strIP;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取当前登录用户名
        /// </summary>
        /// <returns>用户名</returns>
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

        /// <summary>
        /// 获取操作系统类型
        /// </summary>
        /// <returns>操作系统类型</returns>
        public static string GetSystemType()
        {
            try
            {
                string strSystemType = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Overwritten on each pass, so the last instance's value is returned, or an
                    // empty string if there are none.
                    strSystemType = mo["SystemType"].ToString();
                }

                moc.Dispose();
                mc.Dispose();

                return strSystemType;
            }
            catch
            {
                return "unknow";
            }
        }

        /// <summary>
        /// 获取物理内存
        /// </summary>
        /// <returns>物理内存</returns>
        public static string GetTotalPhysicalMemory()
        {
            // With no try block here, a WMI failure propagates to the caller instead of becoming
            // "unknow".
            string strTotalPhysicalMemory = "";
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                strTotalPhysicalMemory = mo["TotalPhysicalMemory"].ToString();
            }

            moc.Dispose();
            mc.Dispose();

            return strTotalPhysicalMemory;
        }
        public static string GetDomain()
        {
            WindowsIdentity.GetCurrent();
            // Gives the domain of the process's user, or the machine name for a local account.
            return Environment.UserDomainName;
        }

        public static NetworkInterface[] NetCardInfo()
        {
            // Returns every interface the system lists, unfiltered.
            NetworkInterface[] fNetCard = NetworkInterface.GetAllNetworkInterfaces();
            return fNetCard;
        }

        public static Tuple<string, string> GetMacByNetworkInterface()
        {
            string ip = "";
            string macresult = "";
            NetworkInterface[] cards = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface card in cards)
            {
                // Compares the enum name with "Ethernet" ignoring case, so Wireless80211, Loopback
                // and Ethernet3Megabit adapters are skipped.
                if (card.NetworkInterfaceType.ToString().Equals("Ethernet", StringComparison.OrdinalIgnoreCase))
                {
                    IPInterfaceProperties adapterProperties = card.GetIPProperties();
                    // The first Ethernet adapter with at least one unicast address supplies both
                    // values, and the loop stops there.
                    if (adapterProperties.UnicastAddresses.Count>0)
                     {
                        // Takes whichever address is listed first, which can be IPv6 as well as
                        // IPv4; the MAC prints as bare hex digits, such as 001122AABBCC.
                        ip = adapterProperties.UnicastAddresses[0].Address.ToString();
                        macresult = card.GetPhysicalAddress().ToString();             
                        return new Tuple<string, string>(ip, macresult);
                    }
                   
                }
            }
            // Reached when no Ethernet adapter has an address: both items are empty strings, and
            // DataConn stores them as they are.
            return new Tuple<string, string>(ip, macresult);
        }

        public static string GetCpuID(){
            {
                string cpuid = "";
                try
                {
                    //获取CPU序列号
                    string cpuInfo = "";
                    ManagementClass cimobject = new ManagementClass("Win32_Processor");
                    ManagementObjectCollection moc = cimobject.GetInstances();
                    foreach (ManagementObject mo in moc)
                    {
                        // Overwritten per processor, so a machine with several yields the last
                        // one's ProcessorId.
                        cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                    }
                    moc.Dispose();
                    cimobject.Dispose();
                    // The disk model is appended to the CPU id; if any step above throws, the
                    // catch uses the disk model alone.
                    cpuid = cpuInfo + GetDiskID();
                }
                catch
                {
                    cpuid = GetDiskID();
                }
                // Spaces and hyphens are stripped from the combined text, e.g. "ABC1" plus "XY
                // Disk-2" becomes "ABC1XYDisk2".
                return cpuid.Replace(" ","").Replace("-","");
            }
        }
    }

}
