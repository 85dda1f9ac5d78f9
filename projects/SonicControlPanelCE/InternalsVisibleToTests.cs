// The tests drive the sweep window's internal sweep class (064 clsFrmSweep).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZENDARO.Tests")]
