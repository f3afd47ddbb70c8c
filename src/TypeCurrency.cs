/// <summary>
/// Currency codes grouped by hundreds: 101 to 105, then 201, then 301 and 302.
/// </summary>
public enum TypeCurrency
{
	Gold			= 101,
	Heart			= 102,
	Potion			= 103,
	Key				= 104,
	ThombTicket		= 105,
	
	Crystal			= 201,
	GiftBoxTicket	= 301,
	ArtifactTicket	= 302
}
