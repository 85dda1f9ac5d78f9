/*
 * Keeps one SCPI parser and one command table per instrument mode in static fields, each built on
 * first request. GetScpiParser creates the parser and connects it to the telnet server. The Create
 * and Init methods load a command assembly into a table, and the methods ending in Active choose
 * which table cExecutionControl dispatches to. GetScpiParser must run first, because the Set and
 * Init methods throw while the parser is null.
 */
using System;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.Remoting;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public class cScpiParserFactory
    {
        #region Members

        /// <summary>
        /// Once created, this parser is shared by every caller, and later GetScpiParser calls
        /// return it unchanged.
        /// </summary>
        private static cParser scpiParser;

        /// <summary>
        /// Each table stays null until its Create or Init method builds it successfully.
        /// </summary>
        private static IScpiCommands pwrScpiCommands;
        private static IScpiCommands vnaScpiCommands;
        private static IScpiCommands baseScpiCommands;
        private static IScpiCommands commonScpiCommands;
	    private static IScpiCommands uWaveVnaScpiCommands;
        private static IScpiCommands vvmScpiCommands;
		private static IScpiCommands vipScpiCommands;

        #endregion

        public static cParser GetScpiParser()
        {
	        if (scpiParser != null)
				return scpiParser;

            scpiParser = new cParser();
            scpiParser.Reset();
            scpiParser.ScannerReset();

	        // The shared parser parses each text message that the telnet server receives, as a
	        // character array.
	        Action<string> scpiHandler = m =>
		        {
			        scpiParser.ParseInputMessage(m.ToCharArray());
		        };

	        // Returns the query text unchanged and is given to BeginListen.
	        Func<string, string> scpiQueryHandler = c =>
		        {
			        return c;
		        };

	        var telnetServer = TelnetServer.Instance;
	        telnetServer.SetScpiParserHandler(scpiHandler);
	       	// Forwards query responses raised by execution control to the telnet server.
	       	cExecutionControl.QueryResponseEvent += telnetServer.SetScpiQueryHandler;
			
			telnetServer.BeginListen(scpiQueryHandler);

	        return scpiParser;
        }

	    /// <summary>
	    /// The spec matters only on the first successful call, since later calls return early. A
	    /// non-empty spec makes BuildCommandTree add a second table that holds only the commands
	    /// whose attribute keys contain it.
	    /// </summary>
	    public static void CreateuWaveVnaScpiCommandTable(string spec)
        {
	        if (uWaveVnaScpiCommands != null)
		        return;

			uWaveVnaScpiCommands = new cScpiCommands();
			try
			{
				// Uses the same assembly as the VNA and VVM tables, so the spec alone decides
				// which keyed commands are included.
				uWaveVnaScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.VnaCommands.dll", spec);
			}
			catch
			{
				// Clearing the field lets the next call rebuild instead of returning early.
				uWaveVnaScpiCommands = null;
				throw;
			}
        }
        public static void CreateVnaScpiCommandTable(string spec)
        {
	        if (vnaScpiCommands != null)
				return;

			vnaScpiCommands = new cScpiCommands();
			try
			{
				vnaScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.VnaCommands.dll", spec);
			}
			catch
			{
				vnaScpiCommands = null;
				throw;
			}
        }
        public static void CreateVVMScpiCommandTable(string spec)
        {
	        if (vvmScpiCommands != null)
				return;

			vvmScpiCommands = new cScpiCommands();
			try
			{
				vvmScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.VnaCommands.dll", spec);
			}
			catch
			{
				vvmScpiCommands = null;
				throw;
			}
        }
        public static void CreatePowerScpiCommandTable(string spec)
        {
			if (pwrScpiCommands != null)
				return;

			pwrScpiCommands = new cScpiCommands();
			try
			{
				pwrScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.PowerMonitorCommands.dll", spec);
			}
			catch
			{
				pwrScpiCommands = null;
				throw;
			}
	    }
		public static void CreateVIPScpiCommandTable(string spec)
		{
			if (vipScpiCommands != null)
				return;

			vipScpiCommands = new cScpiCommands();
			try
			{
				vipScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.VIPCommands.dll", spec);
			}
			catch
			{
				vipScpiCommands = null;
				throw;
			}
		}


        /// <summary>
        /// Builds the table with spec Vna if needed, then requires the parser before making this
        /// the active command set.
        /// </summary>
        public static void SetuWVnaScpiCommandTableActive()
		{
			if (uWaveVnaScpiCommands == null)
				CreateuWaveVnaScpiCommandTable("Vna");
			// The table is built and cached even when this throws, so a retry after GetScpiParser
			// only performs the assignment.
			if (scpiParser == null)
				throw new InvalidOperationException("scpiParser is null.");
			cExecutionControl.ScpiCommands = uWaveVnaScpiCommands;
        }

        public static void SetVnaScpiCommandTableActive()
        {
			if (vnaScpiCommands == null)
            	CreateVnaScpiCommandTable("CAA");
            if (scpiParser == null)
                throw new InvalidOperationException("scpiParser is null.");
            cExecutionControl.ScpiCommands = vnaScpiCommands;
        }

        public static void SetPwrScpiCommandTableActive()
        {
			// An empty spec builds no keyed table, so keyed commands are left out of the power
			// table.
			if (pwrScpiCommands == null)
            	CreatePowerScpiCommandTable("");

	        if (scpiParser == null)
		        throw new InvalidOperationException("scpiParser is null.");
			cExecutionControl.ScpiCommands = pwrScpiCommands;
        }

        public static void SetVVMCommandTableActive()
        {
			if (vvmScpiCommands == null)
            	CreateVVMScpiCommandTable("VVM");
            if (scpiParser == null)
                throw new InvalidOperationException("scpiParser is null.");
            cExecutionControl.ScpiCommands = vvmScpiCommands;
        }

		public static void SetVIPCommandTableActive()
		{
			if (vipScpiCommands == null)
				CreateVIPScpiCommandTable("");

			if (scpiParser == null)
				throw new InvalidOperationException("scpiParser is null.");
			cExecutionControl.ScpiCommands = vipScpiCommands;
		}


        public static void InitBaseScpiCommandTable(string spec)
        {
			if (baseScpiCommands != null)
				return;

            baseScpiCommands = new cScpiCommands();
	        try
	        {
		        baseScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.BaseCommands.dll", spec);
	        }
	        catch
	        {
		        baseScpiCommands = null;
		        throw;
	        }

            // If this throws, the built table stays cached, and a later call returns at the null
            // check above without assigning it.
            if (scpiParser == null)
                throw new InvalidOperationException("scpiParser is null.");
            cExecutionControl.BaseCommands = baseScpiCommands;
 
        }
        public static void InitCommonScpiCommandTable(string spec)
        {
			if (commonScpiCommands != null)
				return;

            commonScpiCommands = new cScpiCommands();
	        try
	        {
		        commonScpiCommands.BuildCommandTree<cCommandStringAttribute>("ZENDARO.SCPI.CommonCommands.dll", spec);
	        }
	        catch
	        {
		        commonScpiCommands = null;
		        throw;
	        }
            if (scpiParser == null)
                throw new InvalidOperationException("scpiParser is null.");
            cExecutionControl.CommonCommands = commonScpiCommands;
        }

    }
}
