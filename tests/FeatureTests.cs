using System;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;

// Job 18: chat and news between two users, their refusals, and the messages of the day at logon.
public class MessagingTests : ServerTest
{
	[Fact]
	public void ChatGoesToTheUserAndTheTrader()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		Events<string> atAlice = new Events<string>();
		bob.OnUserMessage += (user, text) => atBob.Add(user.Name + ": " + text);
		alice.OnUserMessage += (user, text) => atAlice.Add(user.Name + ": " + text);

		alice.SendMessage(alice.Users.Item("bob"), "hello bob");
		Assert.Equal("alice: hello bob", atBob.Next());
		bob.SendMessage(bob.Traders.Item("alice"), "hello alice");
		Assert.Equal("bob: hello alice", atAlice.Next());

		Until(() => alice.Chat.Count == 2 && bob.Chat.Count == 2, "both chats");
		IChatMessage sent = alice.Chat.Item(0), received = alice.Chat.Item(1);
		Assert.False(sent.Incoming);
		Assert.Equal("bob", sent.User.Name);
		Assert.Equal("hello bob", sent.Message);
		Assert.True(received.Incoming);
		Assert.Equal("bob", received.User.Name);
		Assert.True(bob.Chat.Item(0).Incoming);
	}

	[Fact]
	public void NewsGoesToTheReadersOfTheChannel()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		Events<string> atAlice = new Events<string>();
		bob.OnNewsMessage += (channel, text) => atBob.Add(channel + ": " + text);
		alice.OnNewsMessage += (channel, text) => atAlice.Add(channel + ": " + text);

		// alice writes 1 and 3, bob reads 1 and 2 only: Desk (3) reaches alice alone, General (1) both
		alice.SendNewsMessage(alice.Channels.Item("Desk"), "desk only");
		alice.SendNewsMessage(alice.Channels.Item("General"), "to all");
		Assert.Equal("Desk: desk only", atAlice.Next());
		Assert.Equal("General: to all", atAlice.Next());
		Assert.Equal("General: to all", atBob.Next());
		Assert.Equal(1, bob.News.Count);
		Assert.Equal("General", bob.News.Item(0).Channel);
		Assert.Equal(2, alice.News.Count);
	}

	[Fact]
	public void RefusedMessagesComeBackAsErrors()
	{
		TORLAFENClient alice = Logon();
		Events<string> errors = new Events<string>();
		alice.OnError += ex => errors.Add(ex.Message);

		// bob is not logged on
		alice.SendMessage(alice.Users.Item("bob"), "are you there?");
		Assert.Contains("bob is not connected", errors.Next());
		Assert.Equal(0, alice.Chat.Count);

		// alice reads Market News (2) but may write only 1 and 3
		alice.SendNewsMessage(alice.Channels.Item("Market News"), "not allowed");
		Assert.Contains("no write access", errors.Next());
		Assert.Equal(0, alice.News.Count);
	}

	[Fact]
	public void TheDaysMessagesArriveAtLogon()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		bob.OnNewsMessage += (channel, text) => atBob.Add(text);
		bob.OnUserMessage += (user, text) => atBob.Add(text);
		alice.SendNewsMessage(alice.Channels.Item("Desk"), "desk only");
		alice.SendNewsMessage(alice.Channels.Item("General"), "to all");
		alice.SendMessage(alice.Users.Item("bob"), "hello bob");
		Assert.Equal("to all", atBob.Next());
		Assert.Equal("hello bob", atBob.Next());

		// a second session of bob gets the chat and only the news of the channels bob reads
		TORLAFENClient again = Logon("bob", "bob123");
		Assert.Equal(1, again.Chat.Count);
		Assert.Equal("hello bob", again.Chat.Item(0).Message);
		Assert.True(again.Chat.Item(0).Incoming);
		Assert.Equal("alice", again.Chat.Item(0).User.Name);
		Assert.Equal(1, again.News.Count);
		Assert.Equal("to all", again.News.Item(0).Message);
	}
}
