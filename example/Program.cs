// Does the host's part for a few WelraVan jobs: opens a Census session on an installation for a
// user, opens the Helpdesk project, runs a stored query, expands a built-in macro and exports CSV.
// Usage: mono WelraVan.Example.exe <installation folder> <user name>
using System;
using System.Data;
using System.Text;
using ADODB;
using MqSQL10;
using WelraVan;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("Usage: mono WelraVan.Example.exe <installation folder> <user name>");
            return 2;
        }

        MqCensusSessionCore oCore = new MqCensusSessionCore();
        if (!oCore.GetDesktopSessionAlreadyLoggedOn(args[1], args[0]))
        {
            Console.WriteLine("The session was refused for user " + args[1] + ".");
            return 1;
        }
        VNProject oProject = oCore.OpenProject("Helpdesk");
        Console.WriteLine("Signed in as " + oCore.GetUserName() + ", project " + oProject.Name);

        Console.WriteLine("Stored query 1 (ID, Title, Status):");
        DataTable oRows = new MqQueryEngine(oCore, oProject).GetQueryDataSet(1, new[] { 1, 2, 5 }, QueryStyle.FlatData).Tables[0];
        foreach (DataRow oRow in oRows.Rows)
        {
            Console.WriteLine("  " + string.Join(" | ", oRow.ItemArray));
        }

        BuiltInMacro oMacro = new BuiltInMacro();
        oMacro.Init(oCore.CenSessionApp);
        oMacro.Name = "<Supervisor of:Originator>";
        int iRecordID = 1;
        CMqExpression oExpression = null;
        Recordset oHistory = null;
        Console.WriteLine(oMacro.Name + " of record 1: " + oMacro.Expand(ref iRecordID, ref oExpression, ref oHistory));

        VNExport oExport = new VNExport();
        oExport.Init(oProject.MqProject, oCore.CenSessionApp);
        Console.WriteLine("Export as csv:");
        Console.Write(Encoding.UTF8.GetString(oExport.Export("SELECT [nID], [tName], [tStatus] FROM [tblDts]", "csv")));
        return 0;
    }
}
