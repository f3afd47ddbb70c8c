using UnityEngine ;
using System.Collections ;
using System.Collections.Generic ;
using System ;

public partial class DDResource  {

	/* --> 해결
	 * 
	 * 현재 Load로 가져오는 MESH들은 Instantiate로 레퍼런스가 있다. 
	 * 액션중에 XIDENT가 동작했을 때 , 혹은 Item이 드랍되었을 때 같은 오브젝트가 
	 * 생성되기 때문에 ID값을 지정하거나 fly로 드랍되는 것이면 빈 오브젝트로 referece를 
	 * 만들어 이곳에서 관리해주어야 한다
	 * 
	 * */
	
	
	static Dictionary<string,UnityEngine.Object> resourcePool = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// All pooled instances are kept here. An instance's name equals the load path it came from,
	/// which is how Instantiate finds instances to reuse.
	/// </summary>
	static List<GameObject >		objectPool = new List<GameObject>();
	
	/** 게임중 사용되는 GABAGE 오브젝트를 관리해줍니다 */
	static GameObject instance = null;

	/// <summary>
	/// This is created lazily. Pooled objects that are "destroyed" are moved under this GameObject,
	/// which survives scene loads.
	/// </summary>
	protected static GameObject Instance {
		get {
			if(instance == null){
				instance = new GameObject("DDResource", typeof(DDResource));
			}
			return instance;
		}
	}

	void Awake(){
		DontDestroyOnLoad(this);
	}

	/**
	 * INSTANTIATE NEW GAME OBJECT OBJECT POOLING
	 */
	public static GameObject Instantiate(GameObject parent,string path , Type type = null, bool isBundle = false){	
		if(parent == null){
			DDDebug.LogError("Parent GameObject cannot be null");
		}
			
		Action onSendStartMessage = delegate {};

		GameObject build = Load(path,type, isBundle) as GameObject;
		
		
		// Null entries are skipped because pooled objects can be destroyed by a scene change or by
		// GabageClean.
		List<GameObject> found = objectPool.FindAll(delegate(GameObject t) {
			return t != null && t.name.Equals(path);
		});
		
		GameObject go = null;
		
		
		// The first inactive instance is reused. Its MonoPopupBehaviour.Start runs again at the
		// end of the frame, because Unity calls Start only once per component.
		foreach(GameObject gameobject in found){
			if(!gameobject.activeSelf){
				go = gameobject;

				onSendStartMessage = ()=>{
					DDResource resource = Instance.GetComponent<DDResource>();
					resource.StartCoroutine(resource.SendStartMessage(go));
				};
				break;
			}
		}
		
		// A new instance is made only when every pooled copy is active. It is named after the path
		// so it can be found for reuse later.
		if (go == null)
		{
			go = GameObject.Instantiate(build) as GameObject;
			go.name = path;
			objectPool.Add(go);
		}
		
		
		// The instance is reset to the parent's origin with identity rotation and unit scale, and
		// it takes the parent's layer, so reused instances don't keep old transforms.
		if(go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			
			go.layer = parent.layer;
		}
	
		go.SetActive(true);
		onSendStartMessage();
		return go;
	}

	protected IEnumerator SendStartMessage(GameObject go){
		yield return new WaitForEndOfFrame();
		var l = go.GetComponentsInChildren<MonoPopupBehaviour>();
		foreach(MonoPopupBehaviour mono in l){
			mono.Start();
		}
	}
	
	/**
	 * DESTROY GAME GAMEOBJECT OBJECT imidiatly
	 */
	public static void Destroy(GameObject obj){
		obj.SetActive(false);
		obj.transform.parent = Instance.transform;
	}
	
	// 저장된 오브젝트로 변경함
	public static void DestroyChildren(Transform trans){
		List<Transform> removeList = new List<Transform>();
		
		for(int i  = 0 ; i < trans.childCount ; i ++){
			Transform child = trans.GetChild(i);
			if(child.gameObject.activeSelf){
				removeList.Add(child);
			}
		}
		
		foreach(Transform removed in removeList){
			removed.gameObject.SetActive(false);
			removed.parent = Instance.transform;
		}
	}
	
	/**
	 * Don't need imidiatly future Disposed Object
	 * use it when need Clean Memory
	 * 
	 */
	public static void GabageClean(){
		List<GameObject> removeList = new List<GameObject>();
		
		// 1단계) 만들어진 오브젝트 리스트에서 activeinhierarch == false 인 항목을 가져온다(= 사용되지 않음) 
		foreach(GameObject go in objectPool){
			if(go == null || !go.activeInHierarchy){
				removeList.Add(go);
			}
		}
		
		// 2단계) 오브젝트 풀에서 해당하는 오브젝트를 제거한다. 
		// 여기에 안들어 갔다는 것은 현재 게임중에 사용중인 것 
		foreach(GameObject go in removeList){
			objectPool.Remove(go);
		}
		
		// 3단계) 해당 오브젝트를 삭제한다 (오브젝트풀에는 남아있지 않기때문에 제거가능)
		foreach(GameObject go in removeList){
			if(go != null){
				UnityEngine.Object.Destroy(go);
			}
		}
	}
	
	/**
	 * YOU CAN LOADED FILE UNLOAD WHOLE FILE CAUTION
	 */
	public static void UnLoadAll(){
		resourcePool.Clear();
		objectPool.Clear();
		// Destroying the holder also destroys every pooled object parented under it.
		GameObject.Destroy(Instance) ;
	}

	/**
	 * On Making Function for get game object's hierarch path like Unity's Transform Find function
	 */
	public static string GetHierarchyPath(GameObject obj,  char sign = '/'){
		// The path starts with the separator. For Root > Panel > Button it gives
		// "/Root/Panel/Button".
		string relative_path = sign + obj.name;
		
		while (obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
			relative_path = sign + obj.name  + relative_path ; 
		}
		
		return relative_path;
	}
}
