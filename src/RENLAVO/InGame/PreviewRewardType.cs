/*
 * Reward preview kinds: QuestionMark is the zero default and Gold is 1.
 */
namespace RENLAVO.InGame
{
	public enum PreviewRewardType
	{
		QuestionMark = 0,
		Gold
	}
}
