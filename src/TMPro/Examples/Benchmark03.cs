/*
 * Spawns NumberOfNPC text objects when the scene starts, all at the world origin and each showing
 * a centred yellow "@" at font size 96. A SpawnType of 0 selects TextMeshPro components, and any
 * other value selects legacy TextMesh components, which need TheFont assigned.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake() { }

        void Start()
        {
            // Spawn NPCs
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // The branch is chosen once per object, so every spawned object is of one kind.
                if (SpawnType == 0) // TMP
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else // Legacy
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The renderer's shared material comes from TheFont, so the legacy mesh draws
                    // with that font's material.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }   
}
