/*
 * Plays a brief burst of triangles, then removes itself. Start places triangleCount triangles
 * evenly around the object, adds small random jitter to angle and size, parents them here and
 * starts an iTween scale-up. Over duration seconds, Update moves each triangle's anchor point,
 * then destroys the object.
 */
using UnityEngine;


public class BSShapeExplosionEffect : MonoBehaviour {

	DORVEZAShapeTriangle[] triangles;
	float duration = 0.3f;
    float timer;

    public Material shapeMaterial;

    int triangleCount = 5;

	// Use this for initialization
	void Start () {
		triangles = new DORVEZAShapeTriangle[triangleCount];
        Vector2 center = new Vector2(0.5f, 0f);

        // Tilting 90° about x lays the effect flat on the horizontal plane.
        transform.rotation = Quaternion.Euler(90,0,0);

        for (int i = 0, l = triangleCount; i < l; i++)
        {
            float randomScaleX = UnityEngine.Random.Range(-0.05f, 0.05f);
            float randomScaleY = UnityEngine.Random.Range(-0.05f, 0.05f);
			// Five triangles sit 360/5 = 72° apart, each nudged by up to ±5°; triAngle, 90° less,
			// sets each triangle's z rotation.
			float angle = 360.0f / l * i + UnityEngine.Random.Range(-5f, 5f);
            float triAngle = angle - 90f;
            Vector3 distancePosition = DORVEZAMath.Vector3WithAngle(angle, 1f);
            // The helper's 2D y goes into world z, so triangles sit one unit out on the horizontal
            // plane.
            Vector3 tri_distance = new Vector3(distancePosition.x, 0, distancePosition.y);
            DORVEZAShapeTriangle tri = DORVEZAShapeTriangle.Create(center);
            if(shapeMaterial != null)
            {
                tri.gameObject.GetComponent<Renderer>().material = shapeMaterial;
            }
            tri.gameObject.transform.position = tri_distance + transform.position;
            tri.gameObject.transform.rotation = Quaternion.Euler(90, 0, triAngle);
            tri.gameObject.transform.localScale = new Vector3(0.3f + randomScaleX, 0.5f + randomScaleY, 1f);
            tri.gameObject.transform.parent = transform;

            // Grows to the base size plus twice the same jitter over 0.3 s, the same span as
            // duration.
            iTween.ScaleTo(tri.gameObject, iTween.Hash("x", 0.8f + randomScaleX * 2, "y", 1.2f + randomScaleY * 2, "time", 0.3f, "easetype", "easeOutCubic"));

            triangles[i] = tri;
		}
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
		if(timer < duration) {
            // The anchor's y goes from 0 toward −1 as the timer nears duration, so at 0.15 s it is
            // −0.5.
            Vector2 progress = new Vector2(0.5f, -(timer / duration));
			foreach(DORVEZAShapeTriangle triangle in triangles) {
				triangle.SetAnchorPoint(progress);
			}
		}
        else
        {
            // Destroying this object also removes the triangles parented to it.
            DestroyEffect();
        }
	}

    void DestroyEffect()
    {
        Destroy(gameObject);
    }
}
