/*
 * Looks up the LAN's ARP data through two native calls. GetMacAddress asks the host at one IP
 * directly with SendARP, while GetIPAddress copies the whole IPv4 ARP table into unmanaged memory
 * and scans it row by row. Both render MAC bytes through FormatMac, so a MAC passed to
 * GetIPAddress must use the same separation that its flag selects. Any exception is logged, and
 * every failure ends in an empty string rather than a throw.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace TALRORO.Common.Util
{
    /// <summary>MAC / IP look-ups in the LAN's ARP table (iphlpapi; Windows only: elsewhere they answer "").
    /// A MAC is written in upper-case hex, "00-1A-2B-3C-4D-5E" when separated, "001A2B3C4D5E" otherwise.</summary>
    public static class ARPUtil
    {
        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        private static extern int SendARP(int destIp, int srcIp, byte[] macAddr, ref uint physicalAddrLen);

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern int GetIpNetTable(IntPtr pIpNetTable, ref int pdwSize, bool bOrder);

        /// <summary>
        /// Mirrors the native row as four ints and an 8-byte inline address, 24 bytes by
        /// Marshal.SizeOf, which GetIPAddress uses as the stride between rows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_IPNETROW
        {
            public int dwIndex;
            /// <summary>
            /// Count of meaningful bytes in bPhysAddr; FormatMac prints only this many of the 8.
            /// </summary>
            public int dwPhysAddrLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] bPhysAddr;
            public int dwAddr;
            public int dwType;
        }

        /// <summary>The MAC address of the host at this IP (asked by ARP), or "" when unknown.</summary>
        public static string GetMacAddress(string ipAddress, bool decimalSeparate = true)
        {
            try
            {
                IPAddress ip;
                if (string.IsNullOrEmpty(ipAddress) || !IPAddress.TryParse(ipAddress, out ip))
                    return "";
                byte[] mac = new byte[6];
                uint len = (uint)mac.Length;
                // The address bytes are read back as an int so they keep network order in memory.
                // A nonzero return is an error and means no answer, and len comes back as the byte
                // count actually written.
                if (SendARP(BitConverter.ToInt32(ip.GetAddressBytes(), 0), 0, mac, ref len) != 0)
                    return "";
                return FormatMac(mac, (int)len, decimalSeparate);
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
                return "";
            }
        }

        /// <summary>The IP address the ARP table holds for this MAC (written as decimalSeparate says), or "".</summary>
        public static string GetIPAddress(string macAddress, bool decimalSeparate)
        {
            if (string.IsNullOrEmpty(macAddress))
                return "";
            IntPtr buffer = IntPtr.Zero;
            try
            {
                int size = 0;
                // This call passes no buffer and only reports the size needed in size; its return
                // code is ignored.
                GetIpNetTable(IntPtr.Zero, ref size, false);
                buffer = Marshal.AllocHGlobal(size);
                if (GetIpNetTable(buffer, ref size, false) != 0)
                    return "";
                // The table begins with the row count as a 4-byte int, and the rows follow right
                // after it.
                int count = Marshal.ReadInt32(buffer);
                IntPtr row = buffer + 4;
                int rowSize = Marshal.SizeOf(typeof(MIB_IPNETROW));
                for (int i = 0; i < count; i++, row += rowSize)
                {
                    MIB_IPNETROW r = (MIB_IPNETROW)Marshal.PtrToStructure(row, typeof(MIB_IPNETROW));
                    // The first row whose formatted MAC matches, ignoring case, wins; e.g. with
                    // decimalSeparate false, "001a2b3c4d5e" matches bytes 00 1A 2B 3C 4D 5E.
                    if (string.Equals(FormatMac(r.bPhysAddr, r.dwPhysAddrLen, decimalSeparate), macAddress, StringComparison.OrdinalIgnoreCase))
                        return new IPAddress(BitConverter.GetBytes(r.dwAddr)).ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex.Message);
                return "";
            }
            finally
            {
                // Runs on every return path, including the early returns inside the try, so the
                // buffer is freed once.
                if (buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(buffer);
            }
        }

        private static string FormatMac(byte[] mac, int len, bool separate)
        {
            StringBuilder sb = new StringBuilder();
            // Stops at len or at the array's end, whichever comes first, so a length larger than
            // the buffer cannot read past it.
            for (int i = 0; i < len && i < mac.Length; i++)
            {
                if (separate && i > 0)
                    sb.Append('-');
                sb.Append(mac[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
