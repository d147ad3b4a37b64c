/// <summary>
/// Lists the kinds of message dialog, each pinned to an explicit integer from 0 to 11 so casts to
/// and from int keep their meaning.
/// </summary>
public enum MessageDialogType
{
    LeaderboardConnection		 = 0,
    IAPConnection				 = 1,
    BadPlayerName				 = 2,
    IAPPurchaseInitiated		 = 3,
    NoTeamForContribution		 = 4,
    TamperDetected				 = 5,
    IAPRestoreInProgress		 = 6,
    IAPRestoreCompleted			 = 7,
    IGMPurchase					 = 8,
    PlayerBestRunAchieved		 = 9,
    ContributionSubmission		 = 10,
    NameIsChanging				 = 11
}
