/*
 * Command-line entry point that takes exactly two arguments, passes the URI and the integer-parsed
 * id to RegisterProduct.Register, and reports the result as text and exit code.
 */
using System;

namespace LorriTro.Example
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example <registration page URI> <product id>");
                return 1;
            }
            // A non-numeric id makes int.Parse throw FormatException before Register runs.
            bool bRegistered = RegisterProduct.Register(args[0], int.Parse(args[1]), IntPtr.Zero);
            Console.WriteLine(bRegistered ? "Product registered." : "Product not registered.");
            return bRegistered ? 0 : 1;
        }
    }
}
