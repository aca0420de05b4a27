public interface IAdsProvider
{
	event AdAction AdFailEvent;
	event AdAction EndOfAdEvent;
	event AdAction EndOfMoreGamesEvent;
	bool ShowAd(string variant);
	bool ShowMoreGames(string variant);
}
