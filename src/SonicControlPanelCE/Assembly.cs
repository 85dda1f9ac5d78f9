using System.Reflection;

[assembly: AssemblyVersion ("1.0.14.0")]
[assembly: AssemblyFileVersion ("1.0.14.0")]
