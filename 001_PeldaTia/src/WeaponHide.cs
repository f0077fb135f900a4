/*
 * Shows the skinned mesh on this object only while the animator's base layer plays a state
 * carrying the configured tag, checked every frame.
 */
using UnityEngine;

public class WeaponHide : MonoBehaviour {

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private string tag;

    private SkinnedMeshRenderer renderer;

    // Use this for initialization
    private void Start () {
        renderer = GetComponent<SkinnedMeshRenderer>();
    }
    public bool turned = true;
	public bool isPlayingAnim(string s){
		return animator.GetCurrentAnimatorStateInfo(0).IsName (s);
	}
	private void Update () {
        // Clearing turned freezes whatever visibility the renderer last had.
        if (!turned) return;
		if (animator.GetCurrentAnimatorStateInfo (0).IsTag (tag)) {
			renderer.enabled = true;
		} else {
			renderer.enabled = false;
		}
	}
}
