/*
 * Calls the EingCom method named by the first argument, passes the remaining arguments as strings,
 * and prints the progress messages, the percentages and the return value.
 */
using System;
using System.Linq;

class Program
{
    static void Main(string[] args)
    {
        var com = new EingCom.EingCom();
        com.ProgressMessage += Console.WriteLine;
        com.ProgressPercent += p => Console.WriteLine(p + "%");
        Console.WriteLine(typeof(EingCom.EingCom).GetMethod(args[0]).Invoke(com, args.Skip(1).ToArray()));
    }
}
