/*
 * Builds static statue copies of character prefabs. Each copy is parented to one of three slots
 * and loses its Actor and NavMeshAgent. Every renderer under its Animation is switched to a matcap
 * material tinted by that slot's textures. On Start, three prefabs fill slots 0, 1 and 2.
 */
using UnityEngine;

public class ArenaStatue : MonoBehaviour {

	public Transform[] statuePositions = new Transform[3];//存放雕塑位置的数组
	public Texture[] matcaps = new Texture[3]; //存放matCap动态光效贴图的数组
	public Texture[] matshadows = new Texture[3]; //存放matCap阴影贴图的数组
	private GameObject[] statues = new GameObject[3];

	//将角色模型载入到指定的位置
	public void loadCharAtPosition(GameObject charPrefab,int positionOffset)
	{
		if(charPrefab==null)
		{
			return;
		}
		// positionOffset indexes statuePositions, matcaps, matshadows and statues alike, so with
		// the three-element arrays it must be 0, 1 or 2.
		GameObject charStatue = (GameObject)GameObject.Instantiate(charPrefab,Vector3.zero,Quaternion.identity);
		Destroy(charStatue.GetComponent<Actor>());
		Destroy(charStatue.GetComponent<UnityEngine.NavMeshAgent>());
		//雕塑本身的原始大小和角色模型非常不同,做雕像的时候直接用模型真正比例去做的 所以这里无须调整大小
		charStatue.transform.parent = statuePositions[positionOffset];
		charStatue.transform.localPosition = Vector3.zero;
		charStatue.transform.localRotation = Quaternion.Euler(0,0 ,0);
		//获取角色本身的Animation脚本,最后将其删除
		Animation charAnimation = charStatue.GetComponentInChildren<Animation>();
		
		//为雕塑的所有部件都注入matcap光效
		//首先寻找所有雕塑部件
		MeshRenderer[] childRenderers = charAnimation.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderr in childRenderers)
		{
			Material mainMat = renderr.material;
			// Each renderer gets its own new material that keeps only the old main texture; the
			// slot's matcap and shadow textures give the statue look.
			Material matCapMat = new Material(Shader.Find("Own Mobile/Gold"));
			matCapMat.mainTexture = mainMat.mainTexture;
			matCapMat.SetTexture("_MatCap",matcaps[positionOffset]);
			matCapMat.SetTexture("_MatShadow",matshadows[positionOffset]);
			renderr.material = matCapMat;
		}
		SkinnedMeshRenderer[] skinChildRenderers = charAnimation.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer renderr in skinChildRenderers)
		{
			Material mainMat = renderr.material;
			Material matCapMat = new Material(Shader.Find("Own Mobile/Gold"));
			matCapMat.mainTexture = mainMat.mainTexture;
			matCapMat.SetTexture("_MatCap",matcaps[positionOffset]);
			matCapMat.SetTexture("_MatShadow",matshadows[positionOffset]);
			renderr.material = matCapMat;
		}
		
		statues[positionOffset] = charStatue;
		// Removed last because the renderer searches above start from its object; the prefab needs
		// an Animation in its hierarchy for them to work.
		Destroy(charAnimation);
	}
	
	private void fakeStatues()
	{		
		loadCharAtPosition(Resources.Load<GameObject>("ActorPrefab/Actor/Actor101"),0);
		loadCharAtPosition(Resources.Load<GameObject>("ActorPrefab/Actor/Actor102"),1);
		loadCharAtPosition(Resources.Load<GameObject>("ActorPrefab/Actor/Actor103"),2);
	}
	void Start()
	{
		fakeStatues();
	}
}
