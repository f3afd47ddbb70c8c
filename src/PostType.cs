/// <summary>
/// Members without a value follow the previous one, so ATTEND is 90212 and FIRSTLOGIN is 90232.
/// </summary>
public enum PostType
{
	STARTERPACK = 90111,
	INTERMEDIATEPACKE,
	CRYSTAL_1 = 90121,
	CRYSTAL_2,
	CRYSTAL_3,
	CRYSTAL_4,
	CRYSTAL_5,
	CRYSTAL_6,
	EVENT = 90211, 
	ATTEND,			//출석
	INSPECT = 90231,	//점검
	FIRSTLOGIN		//첫접속
}
