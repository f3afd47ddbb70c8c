/*
 * Keeps per-tomb progress records built from table rows, and provides one HiveMgr component that
 * persists across scene loads and is reached through a lazily resolved static accessor. A TombData
 * copies its id and stage number from the row and starts closed and uncleared; neither flag can be
 * set back to false.
 */
using UnityEngine;

[System.Serializable]
public class TombData : ToStringBase
{
   int idNum;
   int stageNum;

   bool isClear;
   bool isOpen;


   public TombData(RENLAVO.Table.TombInfoTableInfo info)
   {
      idNum = info.idNum;
      stageNum = info.stageNum;
      
      isClear = false;
      isOpen = false;
   }

   public int IdNum{
      get{ return idNum; }
   }
        
   public int StageNum{
      get{ return stageNum; }
   }

   public bool IsClear{
      get{ return isClear; }
   }
   public bool IsOpen{
      get{ return isOpen; }
   }


   public void ClearStage()
   {
      isClear = true;
   }
   public void OpenStage()
   {
      isOpen = true;
   }

}


public class HiveMgr : MonoBehaviour {
   
   static HiveMgr _instance = null;

   void Awake()
   {      
      DontDestroyOnLoad(this);
   }

   public static HiveMgr GetInstance {
      get {				
         if (_instance == null) {
            // On first access this reuses a HiveMgr already present in a loaded scene, and creates
            // a new GameObject only when none exists. Either result is cached in _instance for
            // later calls.
            _instance = FindObjectOfType(typeof(HiveMgr)) as HiveMgr;
            if (_instance == null) {
               GameObject go = new GameObject ("HiveMgr");               
               _instance = go.AddComponent (typeof(HiveMgr)) as HiveMgr;
            }
         }
         
         return _instance;
      }
   }

	// Use this for initialization
	void Start () {
   
        
	}


   // Update is called once per frame
	void Update () {
   
   }
}
