/*
 * Wraps one spawned level hierarchy and indexes the parts that the level chain needs. The
 * constructor finds the field meshes at the two top edges and caches their vertices for edge
 * matching. It also scans descendants by name for bottom and top markers and, in ForPlay levels
 * only, for the ball start, coins and flag. Properties then read live positions from those
 * transforms. SetActive toggles the whole level and refreshes each coin's label from its stored
 * Value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuickGolf
{
    public class Level
    {
        private Transform top;
        private Transform buttom;

        private Transform ballPosTrans;
        private List<Coin> coins = new List<Coin>();

        public Level(Transform level, LevelTypes lvlType)
        {
            Type = lvlType;

            // Problems here are only logged, so construction goes on, and the following lines
            // still need the holder to exist.
            Transform fieldParts = level.Find(Constants._fieldPartHolder);
            if (fieldParts == null)
            {
                Debug.LogError("'FieldPartsHolder' isn't exist in level: " + level.name);
            }

            MeshFilter[] meshF = fieldParts.GetComponentsInChildren<MeshFilter>();

            // Tools.FindEdgeMeshs picks the left-top and right-top fields from the holder's mesh
            // filters. Their vertices are what LevelsManager.Match joins neighbouring levels by.
            FieldL = Tools.FindEdgeMeshs(meshF, Sides.LeftTop);
            Mesh meshL = FieldL.GetComponent<MeshFilter>().sharedMesh;
            if (meshL == null) { Debug.LogError("meshL error: " + level.name); }
            // Reading Mesh.vertices returns a copy of the array, so it is read once here and kept.
            MeshLVertices = meshL.vertices;

            FieldR = Tools.FindEdgeMeshs(meshF, Sides.RightTop);
            Mesh meshR = FieldR.GetComponent<MeshFilter>().sharedMesh;
            if (meshR == null) { Debug.LogError("meshR error: " + level.name); }
            MeshRVertices = meshR.vertices;

            LevelTrans = level;
            // True when the right field's origin is higher than the left's; for example, left at y
            // 0 and right at y 1.5 gives true.
            IsLevelUp = FieldR.position.y > FieldL.position.y;

            // Names are matched by prefix, except the exact "Flag". When several objects match,
            // the last one visited wins for bottom, top and ball position, and every descendant
            // starting with "Coin" becomes its own Coin.
            Transform[] objects = level.GetComponentsInChildren<Transform>();
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i].name.StartsWith("ButtomObj"))
                {
                    buttom = objects[i];
                }
                else if (objects[i].name.StartsWith("TopObj"))
                {
                    top = objects[i];
                }

                // Only ForPlay levels collect the ball position, coins and flag, so BetweenLevels
                // keep an empty Coins list and a null Flag.
                if (Type == LevelTypes.ForPlay)
                {
                    if (objects[i].name.StartsWith("BallPos"))
                    {
                        ballPosTrans = objects[i];
                    }
                    else if (objects[i].name.StartsWith("Coin"))
                    {
                        coins.Add(new Coin(objects[i]));
                    }
                    else if (objects[i].name == "Flag")
                    {
                        BoxCollider2D flagT = objects[i].GetComponent<BoxCollider2D>();
                        if (flagT != null)
                        {
                            Flag = flagT;
                        }
                    }
                }
            }

            if (buttom == null)
            {
                Debug.LogError("Buttom isn't exist in level: " + Name);
            }

            if (top == null)
            {
                Debug.LogError("Top isn't exist in level: " + Name);
            }

            if (ballPosTrans == null && lvlType == LevelTypes.ForPlay)
            {
                Debug.LogError("BallPos isn't exist in level: " + level.name);
            }
        }

        public Transform LevelTrans { get; private set; }
        public BoxCollider2D Flag { get; private set; }
        public bool IsLevelUp { get; private set; }
        public float ButtomY
        {
            get
            {
                return buttom.position.y;
            }
        }

        public float TopY
        {
            get
            {
                return top.position.y;
            }
        }

        public Vector3 BallPos
        {
            get
            {
                return ballPosTrans.position;
            }
        }

        public LevelTypes Type { get; private set; }

        /// <summary>
        /// activeInHierarchy is also false when a parent is inactive, not only when the level's own
        /// object is switched off.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return LevelTrans.gameObject.activeInHierarchy;
            }
        }

        public Vector3 GetPos
        {
            get
            {
                return LevelTrans.position;
            }
        }

        public List<Coin> Coins
        {
            get
            {
                return coins;
            }
        }

        public Transform FieldL { get; private set; }
        public Vector3[] MeshLVertices { get; private set; }
        public string Name
        {
            get
            {
                return LevelTrans.name;
            }
        }

        public Transform FieldR { get; private set; }
        public Vector3[] MeshRVertices { get; private set; }

        /// <summary>
        /// Coin labels are rewritten from Value because assigning the Value property alone does not
        /// touch the text.
        /// </summary>
        public void SetActive(bool value)
        {
            LevelTrans.gameObject.SetActive(value);

            foreach (var coin in coins)
            {
                if (coin != null)
                {
                    coin.TextM.text = coin.Value.ToString();
                }
            }
        }

        public void SetPos2D(Vector3 pos)
        {
            LevelTrans.SetPos2D(pos);
        }

        public void SetPos2D(float xPos, float yPos)
        {
            LevelTrans.SetPos2D(xPos, yPos);
        }

        public void SetPos3D(Vector3 pos)
        {
            LevelTrans.position = pos;
        }

        public enum LevelTypes { ForPlay, BetweenLevels }

        /// <summary>
        /// A coin object needs a first child holding a TextMesh; GetChild(0) throws when the coin
        /// has no children.
        /// </summary>
        public class Coin
        {
            public Coin(Transform coinTrans)
            {
                CoinTrans = coinTrans;
                TextM = coinTrans.GetChild(0).GetComponent<TextMesh>();
                if (TextM == null)
                {
                    Debug.LogError("Text mesh of coin in level is null");
                }
            }

            public Transform CoinTrans { get; private set; }
            public TextMesh TextM { get; private set; }
            public int Value { get; set; }

            /// <summary>
            /// Updates both the label and Value, unlike assigning Value directly.
            /// </summary>
            public void SetValue(int value)
            {
                TextM.text = string.Empty + value;
                Value = value;
            }

            public void SetActive(bool value)
            {
                CoinTrans.gameObject.SetActive(value);
            }
        }
    }
}
