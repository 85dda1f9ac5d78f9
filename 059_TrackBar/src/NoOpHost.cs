internal sealed class NoOpHost
{
}
