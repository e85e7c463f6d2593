/*
 * The library's example: builds the value request for ADDR and, when a reply frame is given,
 * prints what ReadValueACK returns for it. Both arguments are hex text.
 */
using System;
using System.Globalization;
using System.Text;
using JYProtocol;

namespace JYProtocolExample
{
    public static class Program
    {
        /// <summary>
        /// Usage: ADDR [REPLY], e.g. 01 220102030012346E, which prints the frame and 4660.
        /// </summary>
        public static int Main(string[] args)
        {
            byte addr;
            byte[] reply = null;
            try
            {
                if (args.Length < 1 || args.Length > 2 || !byte.TryParse(args[0], NumberStyles.HexNumber, null, out addr))
                {
                    throw new FormatException();
                }
                if (args.Length == 2)
                {
                    reply = Convert.FromHexString(args[1]);
                }
            }
            catch (FormatException)
            {
                Console.WriteLine("usage: dotnet run --project example -- ADDR [REPLY]   (both in hex, e.g. 01 220102030012346E)");
                return 1;
            }
            StringBuilder text = new StringBuilder();
            foreach (var item in CHuygens55.DealSndRqValue(addr))
            {
                text.Append(Encoding.ASCII.GetString(CMethord.u8tostr(item)));
            }
            Console.WriteLine("request: " + text);
            if (reply != null)
            {
                Console.WriteLine("reply: " + CHuygens55.ReadValueACK(addr, reply));
            }
            return 0;
        }
    }
}
