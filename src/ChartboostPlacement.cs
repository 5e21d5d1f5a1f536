/// <summary>
/// Ad placements; GHConst holds a matching name string for each one.
/// </summary>
public enum ChartboostPlacement {
	BossDeath,
	FreeCoin,
	FreeDiamond,
	MoreGames,
	Announcement,
	UpdateAnnouncement,
	AnnouncementAds
}
