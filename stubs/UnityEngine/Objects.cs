// Stands in for the Unity engine: objects, components, the transform hierarchy and materials.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference is false here, while Unity's Object also turns false once
		/// destroyed.
		/// </summary>
		public static implicit operator bool(Object o) => (object)o != null;
	}

	public class GameObject : Object
	{
		public Transform transform;
		public int layer;
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			Wake();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		// Awake runs once, when the component's object is first active in the hierarchy.
		void Wake()
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Engine.Call(b, "Awake");
			}
			foreach (Transform child in transform)
				child.gameObject.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		Quaternion rotationInParent = new Quaternion(0, 0, 0, 1);
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public IEnumerator GetEnumerator() => children.GetEnumerator();

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			// World position and rotation are kept but the local scale is not, while Unity keeps
			// the world scale too.
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Quaternion localRotation { get => rotationInParent; set => rotationInParent = value.Normalized(); }

		public Vector3 position
		{
			get => parent ? parent.TransformPoint(localPosition) : localPosition;
			set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

		Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent ? parent.TransformPoint(inParent) : inParent;
		}

		Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parent ? parent.InverseTransformPoint(point) : point;
			Vector3 p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	// Nothing is drawn: a material only keeps what it is given, for the Player and the tests to read.
	public class Material
	{
		public Color color = new Color(1, 1, 1);
		public Texture2D mainTexture;
		public Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

		public void SetTexture(string name, Texture2D texture) => textures[name] = texture;
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTextureScale(string name, Vector2 scale) => textureScales[name] = scale;
	}

	// A blank placeholder: no pixels are kept.
	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are ignored here, while Unity's constructor makes a texture of that
		/// size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}
}
