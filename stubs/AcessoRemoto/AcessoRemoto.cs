// Stand-in for the remote access program AcessoRemoto.exe, which Manutenção > Acesso Remoto starts
// from the program's folder (the build puts this one beside WinApp.exe). It connects nowhere: it
// appends the time it was started, and its arguments, as a line of AcessoRemoto.log beside itself.
using System;
using System.IO;

class AcessoRemoto
{
    static void Main(string[] args)
    {
        File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "AcessoRemoto.log",
            DateTime.Now.ToString("s") + " " + string.Join(" ", args) + Environment.NewLine);
    }
}
