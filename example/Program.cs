/*
 * Issues a licence from the given text and key, then prints it, the text read back from it with
 * that key, and whether it passes the check for the given hardware ID.
 */
namespace JALNENOR.Helper.Common.Example
{
    using System;

    public class Program
    {
        // Arguments: licence text (hardwareID,startDate,months), key, hardware ID
        public static void Main(string[] args)
        {
            string license = License.GetLicense(args[0], args[1]);
            Console.WriteLine(license);
            Console.WriteLine(License.GetCode(license, args[1]));
            Console.WriteLine(License.CheckLicense(args[2], args[1], license));
        }
    }
}
