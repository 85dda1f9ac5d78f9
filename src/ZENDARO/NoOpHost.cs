/// <summary>
/// Sealed class that declares no members.
/// </summary>
internal sealed class NoOpHost
{
}
