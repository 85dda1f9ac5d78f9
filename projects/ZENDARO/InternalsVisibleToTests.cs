// The tests build the parts' internal views (033) as the program's default views do.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZENDARO.Tests")]
