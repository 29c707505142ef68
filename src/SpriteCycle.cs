/*
 * Lays a list of sprites end to end and shifts them by a scroll position, wrapping each sprite
 * around the strip's total width so a few sprites tile into an endless horizontal background. The
 * position setter does all the work: it lays the sprites out again from zero, then offsets and
 * wraps them. Awake and OnValidate reset the position to zero.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour {

	[Range(0,1)]
	public float offset = 0f;
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

	private float mPosition;

	private float totalWidth = 1f;

	public float position {
		set {
			// 滚动背景速度
			float scale = transform.localScale.x;
			mPosition = value;
			if(scale > .0f && scale!=1.0f) {
				// Dividing by the local scale keeps the world-space scroll speed the same however
				// the strip is scaled.
				mPosition = mPosition / scale;
			}
			// 计算背景长度
			Vector3 start = Vector3.zero;
			totalWidth = 0;
			for(int i = 0; i < spriteRenderers.Count; ++i) {
				SpriteRenderer sr = spriteRenderers[i];
				if(sr && sr.sprite) {
					sr.transform.localPosition = start;
					start.x += sr.sprite.bounds.size.x;
					totalWidth += sr.sprite.bounds.size.x;
				}
			}

			// Worked example: with two sprites of width 5 the total is 10, and C# % keeps the
			// sign, so position -17 gives mod -7. The first sprite goes to -7, which is at or
			// below -5, and wraps to 3. The second goes to -2.
			float mod = mPosition % totalWidth;
			// 将所有背景拼接形成循环滚动
			for(int i = 0; i < spriteRenderers.Count; ++i) {
				SpriteRenderer sr = spriteRenderers[i];
				if(sr && sr.sprite) {
					Vector3 p = sr.transform.localPosition + Vector3.right * mod;
					if(p.x <= -sr.sprite.bounds.size.x) {
						p.x += totalWidth;
					}
					// 后面的背景超过的部分
					else if(p.x > totalWidth) {
						p.x -= totalWidth;
					}
					// offset shifts the whole strip left by a fraction of its total width.
					p.x -= offset * totalWidth;
					sr.transform.localPosition = p;
				}
			}
		}
		get {
			return mPosition;
		}
	}

	void Awake() {
		position = 0;
	}

	void OnValidate() {
		position = 0;
	}

}
