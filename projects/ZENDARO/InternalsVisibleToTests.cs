// The tests build the parts' internal views (033) as the program's default views do.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZENDARO.Tests")]
// The control panel (064) reads the USB power sensor through 023's internal USBComm.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SonicControlPanelCE")]
