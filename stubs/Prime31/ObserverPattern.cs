// Stand-in for Prime31's P31.ObserverPattern namespace: GameCore.cs imports it and uses nothing from it.
namespace P31.ObserverPattern
{
	static class Placeholder
	{
	}
}
