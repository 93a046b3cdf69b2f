// Stand-in for the Games.GA analytics namespace that three game files import; no member of it is used.
namespace Games.GA
{
	public static class GA { }
}
