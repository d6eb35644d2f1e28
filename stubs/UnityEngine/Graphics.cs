// Stand-in for the Unity engine's camera, textures, materials, meshes and renderers. There is no renderer:
// a camera only maps points as a pinhole camera, images are decoded and encoded by the StbImageSharp and
// StbImageWriteSharp packages, and a screenshot is a blank image of the screen's size.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60;

        public static Camera main { get { return allCameras.FirstOrDefault(); } }
        public static Camera[] allCameras { get { return Host.Objects.OfType<Camera>().Where(c => c.isActiveAndEnabled).ToArray(); } }

        float FocalPixels { get { return Screen.height * 0.5f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        /// <summary>Pixels from the bottom left; z is the depth along the camera's forward axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width * 0.5f + FocalPixels * c.x / c.z, Screen.height * 0.5f + FocalPixels * c.y / c.z, c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = new Vector3((s.x - Screen.width * 0.5f) * s.z / FocalPixels, (s.y - Screen.height * 0.5f) * s.z / FocalPixels, s.z);
            return transform.position + transform.rotation * c;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat((byte)255, width * height * 4).ToArray();
        }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "UnityWhite" }; } }

        /// <summary>Takes the size and pixels of a PNG or JPEG; false when the data doesn't decode.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color = Color.white;

        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetTextureScale(string property, Vector2 scale) { }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        /// <summary>The renderer's first material, made when it has none.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material { name = name } };
                return sharedMaterials[0];
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        Vector3[] vertexArray = new Vector3[0];

        public Bounds bounds;
        public int[] triangles = new int[0];

        /// <summary>Setting the vertices recalculates the bounds, as in the engine.</summary>
        public Vector3[] vertices
        {
            get { return vertexArray; }
            set
            {
                vertexArray = value;
                bounds = new Bounds(value.Length > 0 ? value[0] : Vector3.zero, Vector3.zero);
                foreach (Vector3 v in value) bounds.Encapsulate(v);
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } }
    }

    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1;
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: a blank image of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() { return new Texture2D(Screen.width, Screen.height) { name = "Screenshot" }; }

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), CaptureScreenshotAsTexture().EncodeToPNG());
        }
    }

    /// <summary>The type only: no script downloads anything.</summary>
    public sealed class WWW { }
}
