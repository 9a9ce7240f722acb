// Stands in for the Java class com.unity3d.player.UnityPlayer (only its currentActivity is used).
namespace com.unity3d.player
{
	public class UnityPlayer
	{
		/// <summary>The running activity: a plain object that Java plugins take in their constructors.</summary>
		public static readonly object currentActivity = new object();
	}
}
