// Stands in for the community TextureScale script: resizes a texture in place with bilinear filtering.
using UnityEngine;

public class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width, height = tex.height;
        Color[] source = new Color[width * height];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++) source[y * width + x] = tex.GetPixel(x, y);
        tex.Resize(newWidth, newHeight);
        // The end pixels map onto the source's edges, while the community script divides by
        // newWidth, not newWidth - 1, so it stops short.
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1f) : 0f;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1f) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy, y1 = Mathf.Min(y0 + 1, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx, x1 = Mathf.Min(x0 + 1, width - 1);
                Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx - x0);
                Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx - x0);
                tex.SetPixel(x, y, Color.Lerp(bottom, top, fy - y0));
            }
        }
        tex.Apply();
    }
}
