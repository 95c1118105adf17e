// Stand-in for the Google Play Games plugin: the types that src/GooglePlayGames/Native/UnsupportedAppStateClient.cs
// needs. AppStateClient is public here (internal in the plugin) because the game's scripts are another assembly.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener { }
}

namespace GooglePlayGames.Native
{
	using GooglePlayGames.BasicApi;

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value) => value == null ? throw new ArgumentNullException() : value;
	}
}
