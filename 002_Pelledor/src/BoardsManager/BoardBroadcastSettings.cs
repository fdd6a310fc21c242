/*
 * Holds a 49-byte network-settings record for a board and exposes typed views over slices of it:
 * the MAC at bytes 4 to 9, IPv4 address, subnet mask and gateway as four bytes from 11, 15 and 19,
 * a five-byte ASCII type from 36 and a DHCP flag at 46. Each property reads or writes its slice in
 * place, and the array is copied on the way in and out.
 */
using System;
using System.Text;


namespace Pelledor.BoardsManager
{
    public class BoardBroadcastSettings
    {
        protected byte[] broadcastSettingBytes;

        public BoardBroadcastSettings(byte[] broadcastSettingBytes)
        {
            // No length is checked here, so the accessors assume the array has at least 47 bytes.
            this.broadcastSettingBytes = (byte[])broadcastSettingBytes.Clone();
        }

        public byte[] BroadcastSettingBytes
        {
            get
            {
                return (byte[])this.broadcastSettingBytes.Clone();
            }
        }

        public BoardBroadcastSettings()
        {
            this.broadcastSettingBytes = new byte[49];//hex=0x31

            byte[] headerBytes = Encoding.ASCII.GetBytes("IMAV");
            for (int j = 0; j < headerBytes.Length; j++)
                this.broadcastSettingBytes[j] = headerBytes[j];
        }

        private const int MAC_ADDRESS_BYTES_IDX = 4;
        public string Mac
        {
            get
            {
                // Joins six bytes as upper-case hex pairs, e.g. 0,26,43,60,77,94 gives
                // "00:1A:2B:3C:4D:5E".
                string mac = String.Format("{0:x2}", broadcastSettingBytes[MAC_ADDRESS_BYTES_IDX]);
                for (int i = 1; i < 6; i++)
                    mac += ":" + String.Format("{0:x2}", broadcastSettingBytes[MAC_ADDRESS_BYTES_IDX+i]); 
                return mac.ToUpper();
            }
            set
            {
                // Expects six colon-separated hex parts; fewer parts throw, and any extra parts
                // are ignored.
                string[] macStr = value.Split(':');
                for (int i = 0; i < 6; i++)
                    broadcastSettingBytes[MAC_ADDRESS_BYTES_IDX + i] = Byte.Parse(macStr[i],System.Globalization.NumberStyles.HexNumber);
            }
        }

        public bool DHCP
        {
            get
            {
                return broadcastSettingBytes[46] == 1;
            }
            set
            {
                this.broadcastSettingBytes[46] = (byte)(value ? 1 : 0);
            }
        }

        public string IP
        {
            get
            {
                return this.getIPFromData(11);
            }
            set
            {
                this.insertIPAdressToData(value, 11);
            }
        }

        public string DefaultGateway
        {
            get
            {
                return this.getIPFromData(19);
            }
            set
            {
                this.insertIPAdressToData(value, 19);
            }
        }
        public string SubnetMask
        {
            get
            {
                return this.getIPFromData(15);
            }
            set
            {
                this.insertIPAdressToData(value, 15);
            }
        }
        public string Type
        {
            get
            {
                string strType = Encoding.ASCII.GetString(broadcastSettingBytes, 36, 5);
                // The field is a fixed five bytes, so a shorter type is cut at the first newline
                // or, if there is none, at the first NUL.
                if(strType.IndexOf("\n")>0)
                    strType = strType.Substring(0,strType.IndexOf("\n"));
                else if(strType.IndexOf("\0")>0)
                    strType = strType.Substring(0,strType.IndexOf("\0"));
                return strType;
            }
            set
            {
                byte[] strType = Encoding.ASCII.GetBytes(value);
                // Copies at most five bytes and leaves the rest of the field as it was.
                for (int i = 0; i < strType.Length && i < 5; i++)
                {

                    broadcastSettingBytes[36 + i] = strType[i];
                }
            }
        }
        private string getIPFromData(int setting_idx)
        {
            string output = "";
            output += this.broadcastSettingBytes[setting_idx];
            for (int j = 1; j < 4; j++)
                output += "." + this.broadcastSettingBytes[setting_idx+j];

            return output;
        }

        private void insertIPAdressToData(string value, int setting_idx)
        {

            // IPAddress.Parse throws on text that is not an address.
            byte[] det_ip = System.Net.IPAddress.Parse(value).GetAddressBytes();
            for (int j = 0; j < 4; j++)
                this.broadcastSettingBytes[setting_idx + j] = det_ip[j];
        }
    }
}
