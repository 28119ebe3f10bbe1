/*
 * One random material is picked per enable and applied to every renderer in the list.
 */
using UnityEngine;

public class RandomizeMaterial : MonoBehaviour
{
	public Material[] randomMaterials;
	public Renderer[] toApply;

	void OnEnable()
	{
		// The integer Range excludes its upper bound, so any index up to Length-1 can come up.
		int random = Random.Range(0, randomMaterials.Length);

		for(int i=0; i< toApply.Length; i++)
		{
			toApply[i].material = randomMaterials[random];
		}
	}
}
