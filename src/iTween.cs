using System.Collections;
using UnityEngine;

/// <summary>
/// The wave and push movements request the linear easing from this list by name.
/// </summary>
public enum EaseType{ easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch }; 

public enum LoopType{ loop, pingPong }; 

/// <summary>
/// Tweens a GameObject's position, rotation or a value: added to the target, it steps each frame,
/// sends "oncomplete" to the target at the end and then removes itself. A new tween of the same kind
/// on the same object replaces one still running there. Defaults: 1 s, no delay, easeOutExpo.
/// </summary>
public class iTween : MonoBehaviour {
	
	private string type;
	
	private Hashtable args;
	
	private float elapsed;
	
	private bool running;
	
	private Vector3 from;
	
	private Vector3 to;
	
	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for(int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}
	
	public static void MoveTo(GameObject target, Vector3 position, float time) {
		Launch(target, "move", Hash("to", position, "time", time));
	}
	
	/// <summary>
	/// Moves by "amount" along the target's own axes, with "time", "easetype" and "oncomplete".
	/// </summary>
	public static void MoveBy(GameObject target, Hashtable args) {
		Launch(target, "move", args);
	}
	
	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		Launch(target, "rotate", Hash("to", rotation, "time", time));
	}
	
	/// <summary>
	/// The amount is in whole turns: 0.75 is 270 degrees.
	/// </summary>
	public static void RotateBy(GameObject target, Vector3 amount, float time) {
		Launch(target, "rotate", Hash("amount", amount * 360, "time", time));
	}
	
	/// <summary>
	/// Goes from "from" to "to", after "delay", sending the current value each frame to the target's
	/// "onupdate" method.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, "value", args);
	}
	
	private static void Launch(GameObject target, string type, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
	}
	
	void Start () {
		// Older tweens of the same kind stand before this one on the object.
		foreach(iTween tween in gameObject.GetComponents<iTween>()) {
			if(tween == this) {
				break;
			}
			if(tween.type == type) {
				Destroy(tween);
			}
		}
	}
	
	void Update () {
		elapsed += Time.deltaTime;
		float delay = args.ContainsKey("delay") ? (float)args["delay"] : 0;
		if(elapsed < delay) {
			return;
		}
		if(!running) {
			running = true;
			from = type == "move" ? transform.position : type == "rotate" ? transform.eulerAngles : new Vector3((float)args["from"], 0, 0);
			if(args["to"] is float end) {
				to = new Vector3(end, 0, 0);
			} else if(args.ContainsKey("to")) {
				to = (Vector3)args["to"];
			} else {
				to = from + (type == "move" ? transform.TransformDirection((Vector3)args["amount"]) : (Vector3)args["amount"]);
			}
		}
		
		float time = args.ContainsKey("time") ? (float)args["time"] : 1;
		float progress = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		// Only the easings that the scripts use are written: linear, and easeOutExpo for any other.
		EaseType ease = args.ContainsKey("easetype") ? (EaseType)System.Enum.Parse(typeof(EaseType), (string)args["easetype"]) : EaseType.easeOutExpo;
		float eased = ease == EaseType.linear || progress == 1 ? progress : 1 - (float)System.Math.Pow(2, -10 * progress);
		Vector3 current = from + (to - from) * eased;
		
		if(type == "move") {
			transform.position = current;
		} else if(type == "rotate") {
			transform.eulerAngles = current;
		} else {
			gameObject.SendMessage((string)args["onupdate"], current.x);
		}
		if(progress == 1) {
			if(args.ContainsKey("oncomplete")) {
				gameObject.SendMessage((string)args["oncomplete"]);
			}
			Destroy(this);
		}
	}
}
