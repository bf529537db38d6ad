// Stand-in for the Unity engine: cameras, renderers, GUI and sound are plain; they keep what the game
// sets. GUITexture.HitTest and the camera's mapping between screen and world (a simple perspective)
// are real. Also UnityEngine.UI, UnityEngine.SceneManagement and UnityScript.Lang as the game uses
// them. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mMaterial;

        public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> mPositions = new List<Vector3>();
        public Color startColor = Color.white, endColor = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            while (mPositions.Count <= index) mPositions.Add(Vector3.zero);
            mPositions[index] = position;
        }

        public Vector3 GetPosition(int index) { return index < mPositions.Count ? mPositions[index] : Vector3.zero; }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sObjects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { Rect p = pixelRect; return p.height == 0 ? 1 : p.width / p.height; } }
        float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // Screen pixels to world: z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            float nx = (position.x - p.x) / p.width * 2 - 1, ny = (position.y - p.y) / p.height * 2 - 1;
            Vector3 local = new Vector3(nx * position.z * TanHalf * aspect, ny * position.z * TanHalf, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0) return new Vector3(p.center.x, p.center.y, 0);
            float nx = local.x / (local.z * TanHalf * aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3(p.x + (nx + 1) / 2 * p.width, p.y + (ny + 1) / 2 * p.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        /// <summary>
        /// In this stub Play only sets isPlaying, which then stays true and plays no sound; in
        /// Unity isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        /// <summary>
        /// Unlike Unity, no sound plays: the clip is only recorded in EngineHost.PlayedClips, and
        /// the position and volume are ignored.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { EngineHost.PlayedClips.Add(clip); }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // The texture's screen rectangle is its viewport position in pixels plus its pixel inset.
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            return r.Contains(screenPosition);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public int fontSize;
    }

    public class GUIStyle { }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;

        // GUI rectangles have their origin at the top left of the screen, the mouse at the bottom left.
        static Vector2 GuiMouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

        /// <summary>
        /// Button and HorizontalSlider test the raw mouse position and ignore GUI.matrix, which
        /// Unity applies to GUI input, and they draw nothing.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Input.GetMouseButtonUp(0) && position.Contains(GuiMouse);
        }

        public static void DrawTexture(Rect position, Texture image) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            // This slider follows any held press over its rect, even one that began elsewhere;
            // Unity's slider moves only for a drag that started on it.
            if (!Input.GetMouseButton(0) || !position.Contains(GuiMouse)) return value;
            return leftValue + Mathf.Clamp01((GuiMouse.x - position.x) / position.width) * (rightValue - leftValue);
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = pivotPoint;
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty in this stub, while Unity's SceneManager offers scene loading and queries.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
    }
}
