// Stand-in for the social network bindings: nothing is sent. Each call writes one line saying what it
// would send and keeps it in lastCall.
public static class FacebookBinding
{
	public static string lastCall;

	public static void postImage(string imagePath, string caption)
	{
		lastCall = "Facebook post image " + imagePath + " caption \"" + caption + "\"";
		System.Console.WriteLine(lastCall);
	}
}

public static class TwitterBinding
{
	public static string lastCall;

	public static void postStatusUpdate(string status, string imagePath)
	{
		lastCall = "Twitter status \"" + status + "\" image " + imagePath;
		System.Console.WriteLine(lastCall);
	}

	public static void login(string username, string password)
	{
		lastCall = "Twitter login " + username + " password " + new string('*', password.Length);
		System.Console.WriteLine(lastCall);
	}
}
