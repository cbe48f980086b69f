/*
 * Turns each pattern texture into a flat int array of coin grid points and passes the whole list
 * to KACoinRushManager.SaveData. A pixel marks a point when its red channel is below 0.5. Textures
 * wider than 15 pixels are clipped, and an error is logged.
 */
using System.Collections.Generic;
using DORVEZA;
using UnityEngine;

public class KACoinRushTextureConverter : MonoBehaviour
{
    public List<Texture2D> patternTextures;

    private readonly int k_MaxWidth = 15;

    private List<DORVEZAPoint> ConvertTextureToPoints(Texture2D texture)
    {
        var maxWidth = texture.width;
        var maxHeight = texture.height;

        if (maxWidth > k_MaxWidth)
        {
            Debug.LogError(string.Format("Texture[{0}] is over the maximum width of {1}px - it is {2}px wide. It will be clipped", texture.name, k_MaxWidth, maxWidth));
            maxWidth = k_MaxWidth;
        }

        var points = new List<DORVEZAPoint>();

        for (var x = 0; x < maxWidth; x++)
        {
            // Points come out column by column, bottom to top within each column.
            for (var y = 0; y < maxHeight; y++)
            {
                // Unity's GetPixel needs the texture to be marked readable.
                var pixel = texture.GetPixel(x, y);

                var isSpawnDot = pixel.r < 0.5f;

                if (isSpawnDot)
                {
                    points.Add(new DORVEZAPoint(x, y));
                }
            }
        }

        return points;
    }

    private int[] ConvertPointsToInlinePointArray(List<DORVEZAPoint> points)
    {
        // Each point takes two consecutive slots, x then y. For example, points (0,2) and (3,1)
        // become [0,2,3,1].
        var result = new int [points.Count * 2];
        var i = 0;

        foreach (var point in points)
        {
            result[i++] = point.x;
            result[i++] = point.y;
        }

        return result;
    }

    private List<int[]> GetData()
    {
        var result = new List<int[]>();

        foreach (var patternTexture in patternTextures)
        {
            var points = ConvertTextureToPoints(patternTexture);
            var pointsInlined = ConvertPointsToInlinePointArray(points);

            result.Add(pointsInlined);
        }

        return result;
    }

    public void Save()
    {
        KACoinRushManager.SaveData(GetData());
    }
}
