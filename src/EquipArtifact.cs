/// <summary>
/// Request and response shapes for equipping an artifact into a slot. The request's slotIndex is
/// documented as 0 to 2, and the response returns the stored artifact_id and slot_index.
/// </summary>
public class EquippedArtifactSlotData
{
	public int	artifact_id;		//착용한 유물 UID
	public int	slot_index;		//슬롯 인덱스
}

public class EquipArtifactReqData
{
	public int	artifactId;		//착용하려는 유물 ID
	public int	slotIndex;		//슬롯 인덱스(0<=x<=2)
}

public class EquipArtifactReqPacket : RequestPacket
{	
	public EquipArtifactReqData	requestData;
	
	public EquipArtifactReqPacket() : base()
	{
		apiName = "EquipArtifact";
		requestData = new EquipArtifactReqData();
	}
}

public class EquipArtifactResData
{
	public EquippedArtifactSlotData	equippedArtifactSlotData;
}

public class EquipArtifactResPacket : ResponsePacket
{
	public EquipArtifactResData returnData;

	public EquipArtifactResPacket() : base()
	{
	}
}
