/*
 * Plays a one-shot animation and sound when this object is tapped, then returns to the default
 * clip. Start registers the clips and idles on the first one. Update raycasts each new single
 * touch and reacts only when the name of the hit collider equals this object's name.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {
	public AnimationClip[] anims;   //声明一个Animation数组
	public RaycastHit hit;			//声明射线
	private string hitname = string.Empty;
	
	private void Start () 
	{	
		// 把所有动作放在数组中的动作都加入到动画列表
		for(int i=0;i<2;i++)
		{
			animation.AddClip(anims[i], anims[i].name);
		}
		// 默认时播放第一个动作
		animation.CrossFade(anims[0].name); 
	}
	
	private void Update () 
	{
		// 当只有一个触摸时
		if(Input.touchCount == 1)
		{
			// 并且该触摸刚开始时
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  //屏幕位置
				//射线检测
                if (Physics.Raycast(ray, out hit, 100000f))
                {
					hitname = hit.collider.name;
					if(hitname == gameObject.name)
					{
						// A tap while the sound is still playing returns early, so the animation
						// is not restarted mid-play.
						if (!audio.isPlaying){
							audio.Play();
						}else{
							return;
						}
						Debug.Log(anims[1].name);
						//为一个动作创建一个淡入淡出特效
						animation.CrossFade(anims[1].name);	
						//当创建的淡入淡出特效演示完毕后,播放下一动作之前的动画
						animation.CrossFadeQueued(anims[0].name);
					}
                }
			}
		}
	}
	public void PlaySounds(int i)
	{	
		audio.Play ();
	}
}
