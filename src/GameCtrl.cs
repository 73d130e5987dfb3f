/// <summary>
/// Game ctrl.
/// Create Floor and Input;
/// </summary>
using HedgehogTeam.EasyTouch;
using Qarth;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Singleton that turns the current level's mission code into a grid of box objects, then reads
    /// mouse swipes to slide the player in straight lines across it. As the player slides, a
    /// stretched collider cuts grass. Steps and grass are counted to decide a win or a game over.
    /// IsCanUpdate gates all input and item updates; IsCanMove additionally blocks new swipes while
    /// a slide or the opening camera tween is running.
    /// </summary>
    public class GameCtrl : TMonoSingleton<GameCtrl>
    {
        /// <summary>
        /// Init range of the camera move
        /// </summary>
        public float MinFov = 50f, Mins = 1f, Maxs = 1.7f, MaxFov = 60f;
        /// <summary>
        /// The data is divided by every line by"_";
        /// </summary>
        private string[] AllHang;
        private string[] Hang;
        /// <summary>
        /// NumberHang is the row count of the mission code. NumberLie is the length of the first
        /// row after CheckString has expanded item segments, and it is used as the grid width for
        /// every row.
        /// </summary>
        private float NumberHang, NumberLie;
        /// <summary>
        /// The root of the floor
        /// </summary>
        public GameObject GrassRoot, DeathGrass, Floor, Camera, Player;
        /// <summary>
        /// The ColCut that CreatFloor adds to the player's grandchild. Its EnterCollider delegate
        /// fans each collision out to CutGrass, to every item's trigger handler and to the handlers
        /// registered through SetTriggerEvent.
        /// </summary>
        public ColCut PlayerCol;
        /// <summary>
        /// The controller of Update().If it's false,player can't make an action.
        /// </summary>
        public bool IsCanUpdate;
        /// <summary>
        /// When you touch the screen,you can judge which fingers is working. 
        /// </summary>
        private Gesture currentGesture;
        /// <summary>
        /// The Camera of the game scene
        /// </summary>
        public Camera MainCamera;
        /// <summary>
        /// The root of grassEffect.
        /// </summary>
        public GameObject GrassEffectRoot;
        /// <summary>
        /// Level has a series of data about the map;
        /// </summary>
        public MissionData MissionData;
        /// <summary>
        /// Manage the player moves
        /// </summary>
        private ProcessFunction Move;
        private Ray MoveRay;
        private RaycastHit hit;
        /// <summary>
        /// Control the speed of the player's move.
        /// </summary>
        public float Speed;
        /// <summary>
        /// Whether the player can start a new move.
        /// </summary>
        public bool IsCanMove;
        private float LastCheckTimeMove;
        private float lastTime;
        private EasyTouch.SwipeDirection LastDir;
        private RaycastHit hitKey;
        /// <summary>
        /// Pool of grass-cut effects. GetGrassEffect hands out the first inactive entry, and
        /// CutGrass deactivates entries again to return them.
        /// </summary>
        public List<GameObject> GrassEffectList = new List<GameObject>();
        /// <summary>
        /// Grass boxes not yet cut. CutGrass treats the last remaining entry as a win, and a slide
        /// that ends with no steps left while this list is non-empty ends the game.
        /// </summary>
        public List<GameObject> AllGrass = new List<GameObject>();
        /// <summary>
        /// Items ticked each frame by Update. CreatFloor calls Destroy on each of them before
        /// rebuilding the list.
        /// </summary>
        public List<ItemBase> ItemList = new List<ItemBase>();
        /// <summary>
        /// Keyed by the group id (the first comma field of an item segment). Each value holds one
        /// ItemData per segment that shares that id.
        /// </summary>
        public Dictionary<string, List<ItemData>> Dic_ItemData = new Dictionary<string, List<ItemData>>();
        /// <summary>
        /// Maps a tag to the single handler that SetTriggerEvent subscribed for it, so
        /// DecTriggerEvent can unsubscribe that handler.
        /// </summary>
        public Dictionary<string, function_col> Dic_TriggerEvent = new Dictionary<string, function_col>();
        /// <summary>
        /// Key is the group id followed by the Main number, so group "3" with Main 1 becomes "31".
        /// </summary>
        public Dictionary<string, GameObject> Dic_ID2Obj = new Dictionary<string, GameObject>();

        /// <summary>
        /// Item objects in the order their segments appear in the mission code. CreatFloor removes
        /// index 0 each time it meets a '9' cell, so the n-th '9' cell receives the n-th item
        /// object.
        /// </summary>
        private List<GameObject> ItemModelList = new List<GameObject>();
        /// <summary>
        /// Mouse position at button press. The zero vector means no press has been recorded, and a
        /// release is ignored in that case.
        /// </summary>
        private Vector3 Inputpos = new Vector3();
        private Vector3 outputpos = new Vector3();
        void CheckString()
        {
            //Extend the string[AllHang] into more data
            ItemModelList = new List<GameObject>();
            // All lookup tables are rebuilt from scratch on each parse, so nothing from the
            // previous level survives.
            Dic_ID2Obj = new Dictionary<string, GameObject>();
            Dic_TriggerEvent = new Dictionary<string, function_col>();
            Dic_ItemData = new Dictionary<string, List<ItemData>>();
            for (int i = 0; i < AllHang.Length; i++)
            {

                // Rows without '#' are map characters only and are left unchanged.
                if (AllHang[i].Contains("#"))
                {
                    string AllWords = null;
                    // Segments alternate between plain map text and item definitions of the form
                    // id,type,main,state,unlimited. For example, "00#3,Door,1,Sleep,0#0" becomes
                    // "0090": the item segment is replaced by one '9' cell.
                    string[] Segments = AllHang[i].Split('#');
                    for (int j = 0; j < Segments.Length; j++)
                    {
                        if (Segments[j].Contains(","))
                        {
                            //Every Split
                            string[] Fields = Segments[j].Split(',');
                            List<ItemData> Temp_List;
                            // TryGetValue leaves Temp_List null for a new group id; the null check
                            // further down then creates the list.
                            Dic_ItemData.TryGetValue(Fields[0], out Temp_List);
                            // Enum.Parse throws if the type or state field is not a member name.
                            // The same type field is also used as the resource name that is loaded
                            // just below.
                            ItemType ItemType = (ItemType)System.Enum.Parse(typeof(ItemType), Fields[1]);
                            int Main_k = int.Parse(Fields[2]);
                            ItemState ItemState = (ItemState)System.Enum.Parse(typeof(ItemState), Fields[3]);
                            bool IsUnlimited = int.Parse(Fields[4]) != 0;
                            GameObject Temp_go = UnityExtensions.LoadRes(Fields[1]);
                            ItemModelList.Add(Temp_go);
                            // The object is named after the whole segment, so the text before its
                            // first comma is the group id. PlayerMoveEvent compares that prefix to
                            // pair a key with its door.
                            Temp_go.name = Segments[j];
                            // Dictionary.Add throws if the same group id and Main pair appears
                            // twice.
                            Dic_ID2Obj.Add(Fields[0] + Main_k.ToString(), Temp_go);
                            ItemData Temp_data = new ItemData(ItemType, Main_k, Fields[1], ItemState, IsUnlimited);

                            if (Temp_List == null)
                            {
                                Temp_List = new List<ItemData>();
                            }
                            Temp_List.Add(Temp_data);
                            Dic_ItemData[Fields[0]] = Temp_List;
                            // Adding one character per item keeps every item occupying exactly one
                            // grid cell, so the column positions still line up. AllWords starts as
                            // null, and appending to null yields the appended text.
                            AllWords += "9";

                            continue;
                        }
                        AllWords += Segments[j];
                    }
                    //Every update code
                    AllHang[i] = AllWords;


                }

            }
            // Only group ids "0" to "9" are turned into ItemBase objects. Segments with other ids
            // are still placed on the grid but get no item behaviour.
            for (int i = 0; i < 10; i++)
            {
                if (Dic_ItemData.ContainsKey(i.ToString()))
                {
                    List<ItemData> temp_data;
                    Dic_ItemData.TryGetValue(i.ToString(), out temp_data);
                    ItemType temp_type = ItemType.none;
                    GameObject Temp_Obj0 = null;
                    GameObject Temp_Obj1 = null;
                    bool temp_isun = false;
                    ItemState temp_state = ItemState.Sleep;
                    for (int j = 0; j < temp_data.Count; j++)
                    {
                        // The entry with Main 1 is the first constructor object and supplies the
                        // type and start state. Any other Main value gives the second object and
                        // the unlimited flag. If several entries match, the last one wins.
                        if (temp_data[j].Main == 1)
                        {
                            Dic_ID2Obj.TryGetValue(i.ToString() + temp_data[j].Main.ToString(), out Temp_Obj0);
                            temp_type = temp_data[j].Type;
                            temp_state = temp_data[j].State;
                            ItemModelList.Add(Temp_Obj0);
                        }
                        else
                        {
                            Dic_ID2Obj.TryGetValue(i.ToString() + temp_data[j].Main.ToString(), out Temp_Obj1);
                            temp_isun = temp_data[j].IsUnlimited;
                            ItemModelList.Add(Temp_Obj1);
                        }
                    }
                    // Without a Main 1 entry the type stays none and no item is created. Target
                    // builds an ItemBounce.
                    switch (temp_type)
                    {
                        case ItemType.Door:
                            ItemList.Add(new ItemDoor(Temp_Obj0, Temp_Obj1, temp_state, temp_isun));
                            break;
                        case ItemType.Lazer:
                            ItemList.Add(new ItemLazer(Temp_Obj0, Temp_Obj1, temp_state, temp_isun));
                            break;
                        case ItemType.Target:
                            ItemList.Add(new ItemBounce(Temp_Obj0, Temp_Obj1, temp_state, temp_isun));
                            break;
                    }

                }

            }
        }
        /// <summary>
        /// Builds the first level with input disabled and pre-fills the effect pool. StartGame must
        /// be called afterwards to enable play.
        /// </summary>
        public void InitMgr()
        {
            if (Floor == null)
            {
                Floor = new GameObject();
                Floor.name = "Floor";
            }
            Camera = UnityExtensions.LoadRes("CameraRoot");
            // The Camera component sits on the first child of the loaded CameraRoot.
            MainCamera = Camera.transform.GetChild(0).GetComponent<Camera>();
            //Init the Floor
            CreatFloor(false);
            Speed = 25;
            GrassEffectRoot = new GameObject();
            GrassEffectRoot.name = "GrassEffectRoot";
            // Fifty inactive effects parented at the root's origin. GetGrassEffect loads more only
            // when all of them are active.
            for (int i = 0; i < 50; i++)
            {
                var Effect = UnityExtensions.LoadRes("GrassEffect");
                GrassEffectList.Add(Effect);
                Effect.transform.SetParent(GrassEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.SetActive(false);
            }
            IsCanMove = false;
        }

        // Update is called once per frame
        void Update()
        {
            // K skips the level even while input is disabled, because this check comes before the
            // flag checks.
            if (Input.GetKeyDown(KeyCode.K))
            {
                Next();
            }
            if (!IsCanUpdate)
                return;
            if (!IsCanMove)
                return;
            TouchByMouse();
            // Items tick only while both flags are set, so pausing also freezes them.
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].CheckUpdate();
            }
        }
        /// <summary>
        /// Rebuilds the whole level for the level number stored in the save data. The old items,
        /// trigger handlers and player are torn down first. With IsFlag true, play resumes once the
        /// camera tween ends.
        /// </summary>
        public void CreatFloor(bool IsFlag)
        {
            if (Floor == null)
            {
                Floor = new GameObject();
                Floor.name = "Floor";
            }
            // Items are destroyed while the old list is still referenced, before the list is
            // replaced.
            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].Destroy();
            }
            Dic_TriggerEvent.Clear();
            //Clear the list
            AllGrass = new List<GameObject>();
            ItemList = new List<ItemBase>();
            Dic_ItemData = new Dictionary<string, List<ItemData>>();
            if (Player != null)
                DestroyObj(Player);
            Player = UnityExtensions.LoadRes("Player1");
            // A fresh ColCut on the new player. Because each level adds a new one, every
            // subscription must be made again for each level.
            PlayerCol = Player.transform.GetChild(0).GetChild(0).gameObject.AddComponent<ColCut>();
            PlayerCol.EnterCollider = null;
            //Get the MissionData
            int level = DataClassHandler<GameData>.data.GetCurLevel();
            this.MissionData = new MissionData(TDLevelTable.GetData(level).level, TDLevelTable.GetData(level).max, level);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("StarLevel", MissionData.CurLevel.ToString());
            AllHang = MissionData.MissionCode.Split('_');
            NumberHang = AllHang.Length;
            // CheckString must run before the width is read, because it shortens rows that contain
            // item segments.
            CheckString();
            NumberLie = AllHang[0].Length;
            for (int i = 0; i < NumberHang; i++)
            {
                for (int j = 0; j < AllHang[i].Length; j++)
                {
                    // Each character is one cell. Every character except 'c' loads the prefab
                    // "Box_" plus that character. The branches below add a Box_9 floor tile under
                    // player, '1' and grass cells, place queued item objects on '9' cells and wrap
                    // 'Z' boxes as spikes.
                    string AllCode = AllHang[i][j].ToString();
                    //Compare the string is what's the prefab
                    GameObject go = null;
                    if (AllCode != "c")
                    {
                        go = UnityExtensions.LoadRes("Box_" + AllCode);
                        go.transform.SetParent(Floor.transform);
                        // Centres the grid on the origin. With 7 columns and 5 rows, x runs from
                        // -3 to 3 and z runs from 2 to -2, so row 0 lies furthest along +z.
                        go.transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                    }
                    if (AllCode == "9")
                    {
                        ItemModelList[0].transform.SetParent(Floor.transform);
                        ItemModelList[0].transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                        ItemModelList.RemoveAt(0);
                    }
                    else if (AllCode == "Z")
                    {
                        ItemList.Add(new ItemSpike(go, go.transform.position));
                    }
                    else if (AllCode == "c")
                    {
                        Player.transform.SetParent(Floor.transform);
                        Player.transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                        go = UnityExtensions.LoadRes("Box_9");
                        go.transform.SetParent(Floor.transform);
                        go.transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                    }
                    else if (AllCode == "1")
                    {
                        go = UnityExtensions.LoadRes("Box_9");
                        go.transform.SetParent(Floor.transform);
                        go.transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                    }
                    else if (AllCode == "0")
                    {
                        // The grass box is recorded before go is reused for the floor tile laid
                        // under it.
                        AllGrass.Add(go);
                        go = UnityExtensions.LoadRes("Box_9");
                        go.transform.SetParent(Floor.transform);
                        go.transform.position = new Vector3((NumberLie - 1) * (-0.5f) + j, 0, (NumberHang - 1) * 0.5f - i);
                    }

                }
            }
            float FromFov = MainCamera.fieldOfView;
            // Widens the view for wider maps at 5 degrees per extra column, computed in float, and
            // is not clamped. For example, 7 columns gives 50, 8 gives 55 and 9 gives 60.
            float ToFov = MinFov + ((NumberLie - 7) / 2) * 10;
            if (Player != null)
            {
                // CutGrass is subscribed after the grid is built, so it hears every collision
                // during play.
                PlayerCol.EnterCollider += CutGrass;
            }
            // Tweens the field of view from its current value using the progress value. On
            // completion it clears any half-finished swipe and applies IsFlag. IsCanUpdate is only
            // ever raised here, never cleared.
            new ProcessFunction(0, 0, 1, 0.5f, (t) =>
            {
                MainCamera.fieldOfView = Mathf.Lerp(FromFov, ToFov, t);
            }, () =>
            {
                Inputpos = new Vector3();
                outputpos = new Vector3();
                IsCanMove = IsFlag;
                if (IsFlag == true)
                {
                    IsCanUpdate = IsFlag;
                }
            });
        }
        /// <summary>
        /// 每种物体都有一个Tag，当player的crick的碰撞体碰撞到对应tag时则Invoke
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="func"></param>
        public void SetTriggerEvent(string tag, function_col func)
        {
            // Only the first handler for a tag is subscribed; later calls with the same tag are
            // ignored until DecTriggerEvent removes it.
            if (!Dic_TriggerEvent.ContainsKey(tag))
            {
                Dic_TriggerEvent.Add(tag, func);
                PlayerCol.EnterCollider += func;
                return;
            }
        }
        public bool IsFirstMission()
        {
            bool Flag = DataClassHandler<GameData>.data.GetCurLevel() == 1;
            Log.e(Flag);
            return Flag;
        }
        public void DecTriggerEvent(string tag)
        {
            function_col temp_func = null;
            Dic_TriggerEvent.TryGetValue(tag, out temp_func);
            // An unknown tag does nothing.
            if (temp_func != null)
            {
                PlayerCol.EnterCollider -= temp_func;
                Dic_TriggerEvent.Remove(tag);
            }
        }
        /// <summary>
        /// This func let the player come to the next level.
        /// </summary>
        public void Next()
        {
            // Stops any slide before the floor it is moving on is destroyed. Advances the saved
            // level, then rebuilds with input enabled.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SKIPLEVEL", MissionData.CurLevel.ToString());
            if (Move != null)
            {
                Move.StopUpdatef();
            }
            Destroy(Floor);
            Floor = null;
            DataClassHandler<GameData>.data.AddLevel();
            CreatFloor(true);
            Inputpos = new Vector3();
            outputpos = new Vector3();
        }
        /// <summary>
        /// When the player is monitored to move,the player will move toward to front until he touch the finish position;
        /// </summary>
        private void PlayerMoveEvent()
        {
            // A new swipe cancels any unfinished slide, which then starts from wherever the player
            // currently is.
            if (Move != null)
            {
                Move.StopUpdatef();
            }
            // Both rays start 0.2 above the player's feet. One is cast against the Box layer and
            // the other against the Key layer, each to a range of 100.
            MoveRay = new Ray(Player.transform.position + Vector3.up * 0.2f, Player.transform.forward);
            Ray KeyRay = new Ray(Player.transform.position + Vector3.up * 0.2f, Player.transform.forward);
            float Distance = 0;
            if (Physics.Raycast(MoveRay, out hit, 100, 1 << LayerMask.NameToLayer("Box")))
            {
                Distance = hit.distance;
            }
            Vector3 Temp_PlayerPos = Player.transform.position;
            // Stops one unit before the box that was hit, which is the cell in front of the
            // blocker. With no box hit the player stays where it is.
            Vector3 nextPosition = hit.collider == null ? Temp_PlayerPos : hit.collider.transform.position - Player.transform.forward;
            if (Physics.Raycast(KeyRay, out hitKey, 100, 1 << LayerMask.NameToLayer("Key")))
            {
                // Only a key in front of the blocker is reached.
                if (hitKey.collider.tag == "DoorKey" && hitKey.distance < Distance)
                {
                    // The key collider is a child of the loaded item object, so its parent carries
                    // the group-id name.
                    GameObject DoorKey = hitKey.collider.transform.parent.gameObject;
                    Ray TestRay = new Ray(DoorKey.transform.position, Player.transform.forward);
                    RaycastHit TestHit;
                    Physics.Raycast(TestRay, out TestHit, 100, 1 << LayerMask.NameToLayer("Box"));
                    GameObject ObjDoor = null;
                    // The result of that raycast is judged only by whether it hit a collider. A
                    // door is accepted only when its range collider named "Door" is hit and the
                    // group id matches the key's.
                    if (TestHit.collider != null && TestHit.collider.name.Contains("Door"))
                    {
                        ObjDoor = TestHit.collider.transform.parent.gameObject;
                        if (TestHit.collider.tag == "RangeCollider")
                        {
                            if (TestHit.collider.gameObject.name == "Door")
                            {
                                if (ObjDoor.name.Split(',')[0] == DoorKey.name.Split(',')[0])
                                {
                                    Ray TestDoorRay = new Ray(ObjDoor.transform.position, Player.transform.forward);
                                    RaycastHit DoorHit;
                                    if (Physics.Raycast(TestDoorRay, out DoorHit, 100, 1 << LayerMask.NameToLayer("Box")))
                                    {
                                        // A box directly behind the door cancels the whole move,
                                        // with no step used.
                                        if (DoorHit.distance < 1)
                                        {
                                            return;
                                        }
                                        nextPosition = DoorHit.collider.transform.position - Player.transform.forward;
                                        // The move runs on to the box behind the door.
                                        Distance = Vector3.Distance(Temp_PlayerPos, ObjDoor.transform.position) + DoorHit.distance;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            // A box in the adjacent cell (or nothing hit at all) means no movement and no step
            // cost.
            if (Distance < 1)
            {
                return;
            }
            IsCanMove = false;
            // The collider's parent is stretched along local z to the slide length, so the cutting
            // collider sweeps every grass cell on the path.
            Vector3 endScale = new Vector3(1, 1, Distance);
            // The duration scales with distance: 5 units at speed 25 takes 0.2.
            float time = Distance / Speed;
            Move = new ProcessFunction(0, 0, 1, time, (a) =>
            {
                Player.transform.position = Vector3.Lerp(Temp_PlayerPos, nextPosition, a);
                PlayerCol.transform.parent.localScale = Vector3.Lerp(Vector3.one, endScale, a);
            }, () =>
            {
                // Each completed slide costs one step. Running out while grass remains ends the
                // game; otherwise the step display is updated and new swipes are accepted.
                MissionData.CurStepCount--;
                if (MissionData.CurStepCount <= 0 && AllGrass.Count > 0)
                {
                    NoStepGameOver();
                    return;
                }
                else
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnUpdateSteps, MissionData.CurStepCount);
                    IsCanMove = true;
                }
            });
        }
        public void NextMission()
        {
            // Tears down the level and stops input without changing the saved level number. The
            // analytics calls still read the finished level.
            Destroy(Floor);
            Floor = null;
            IsCanUpdate = false;
            TMonoSingleton<DataAnalysisMgr>.S.CustomEventLifeCircleSingle("UnlockLevel : " + MissionData.CurLevel.ToString(), MissionData.CurLevel.ToString());
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PassLevel", MissionData.CurLevel.ToString());
        }
        /// <summary>
        /// When the player was monitored cut the grass,the grass'll be disapper
        /// </summary>
        /// <param name="col"></param>
        public void CutGrass(Collider col)
        {
            // Only grass-tagged colliders count. Other tags are left to the item and trigger
            // handlers on the same delegate.
            if (col.tag == "Grass")
            {
                GameObject Effect = GetGrassEffect();
                Effect.SetActive(true);
                Effect.transform.position = col.transform.position + Vector3.up * 0.5f;
                // Unparenting the effect keeps it in place while the pool root stays put.
                Effect.transform.SetParent(null);
                // The count is checked before removal, so 1 means this is the last grass. The
                // player is snapped onto that cell and the win is triggered.
                if (AllGrass.Count <= 1)
                {
                    Player.transform.position = new Vector3(col.transform.position.x, 0, col.transform.position.z);
                    WinGame();
                }
                col.gameObject.SetActive(false);
                AllGrass.Remove(col.gameObject);
                // The callback reparents and hides the effect, returning it to the pool.
                new ProcessFunction(1, () =>
                {
                    Effect.transform.SetParent(GrassEffectRoot.transform);
                    Effect.SetActive(false);
                });
            }
        }

        private void PlayerCtrlEnd(Gesture gesture)
        {
        }
        private void PlayerCtrl()
        {
        }
        private void TouchByMouse()
        {
            // Only the left mouse button is read. The swipe is the vector from press to release in
            // screen pixels.
            if (Input.GetMouseButtonDown(0))
            {
                Inputpos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (Inputpos == new Vector3())
                {
                    return;
                }
                outputpos = Input.mousePosition;
                float x = (outputpos.x - Inputpos.x);
                float y = outputpos.y - Inputpos.y;
                // The larger axis picks one of four world directions: left gives -x, right gives
                // +x, down gives -z and up gives +z. An exactly diagonal swipe or a tap does
                // nothing.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    //X is big.
                    if (x < 0)
                    {
                        //Right to Left
                        PlayerCol.transform.parent.localScale = Vector3.one;
                        Player.transform.forward = new Vector3(-1, 0, 0);
                        PlayerMoveEvent();
                    }
                    else if (x > 0)
                    {
                        PlayerCol.transform.parent.localScale = Vector3.one;
                        // A rightward swipe also ends the on-screen guide.
                        TSingleton<GuideShowControl>.S.EndGuide();
                        Player.transform.forward = new Vector3(1, 0, 0);
                        PlayerMoveEvent();
                    }
                }
                else if (Mathf.Abs(x) < Mathf.Abs(y))
                {
                    //Y is big.
                    if (y < 0)
                    {
                        PlayerCol.transform.parent.localScale = Vector3.one;
                        //下
                        Player.transform.forward = new Vector3(0, 0, -1);
                        PlayerMoveEvent();
                    }
                    else if (y > 0)
                    {
                        PlayerCol.transform.parent.localScale = Vector3.one;

                        // An upward swipe advances the simple tutorial only while it is at guide
                        // level 1.
                        if (DataClassHandler<GameData>.data.MyGuideData.GetMyGuideLvData((int)MyGuideType.simpleGameTutorial).lv == 1)
                        {
                            DataClassHandler<GameData>.data.MyGuideData.AddMyGuideLv((int)MyGuideType.simpleGameTutorial);
                        }

                        Player.transform.forward = new Vector3(0, 0, 1);
                        PlayerMoveEvent();
                    }
                }
                // Clearing the press means a release without a fresh press is ignored.
                Inputpos = new Vector3();
            }
        }
        public void StartGame()
        {
            IsCanUpdate = true;
            IsCanMove = true;
        }
        public void GameOver()
        {
            // The guard makes repeated calls after the first do nothing.
            if (IsCanUpdate == false)
                return;
            IsCanUpdate = false;
            // Items are dropped without their Destroy being called, and all collision subscribers
            // are cleared before the floor is removed.
            ItemList = new List<ItemBase>();
            PlayerCol.EnterCollider = null;
            DestroyObj(Floor);
            Floor = null;
            Move.StopUpdatef();
            UIMgr.S.OpenTopPanel(UIID.FailedPanel, null);
        }
        public void WinGame()
        {
            // Nothing happens unless a slide has been started this session. The win effect is
            // placed relative to the camera root, and after the delay it is destroyed and the win
            // panel opens.
            if (Move != null)
            {
                Move.StopUpdatef();
                ItemList = new List<ItemBase>();
                GameObject Effect = UnityExtensions.LoadRes("legao");
                Effect.transform.SetParent(MainCamera.transform.parent);
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                Effect.transform.localScale = new Vector3(0.5f, 0.5f, 0.65f);
                Effect.transform.localPosition = new Vector3(0, 4.4f, -8.6f);
                new ProcessFunction(2f, () =>
                {
                    DestroyObj(Effect);
                    UIMgr.S.OpenTopPanel(UIID.WinPanel, null);
                });
            }
        }
        public void DestroyFloor()
        {
            Destroy(Floor);
            Floor = null;
        }
        public void NoStepGameOver()
        {
            // Leaves the level intact, so AddStepContinue can resume it.
            IsCanUpdate = false;
            Move.StopUpdatef();
            UIMgr.S.OpenTopPanel(UIID.OutOfStepsPanel, null);
        }
        public void StopGame()
        {
            IsCanUpdate = false;
            // Pausing and resuming both clear swipe positions, so a press made before the pause
            // cannot complete a swipe afterwards.
            Inputpos = new Vector3();
            outputpos = new Vector3();
        }
        public void ContinueGame()
        {
            IsCanUpdate = true;
            Inputpos = new Vector3();
            outputpos = new Vector3();
        }
        public void AddStepContinue()
        {
            // Revives by setting the remaining steps to the level table's addStep value, not
            // adding to it.
            MissionData.CurStepCount = MissionData.FuhuoStep;
            IsCanUpdate = true;
            IsCanMove = true;
        }
        public void DestroyObj(GameObject obj)
        {
            Destroy(obj);
        }
        /// <summary>
        /// 当列表内不含可用物体则实例化到活动界面
        /// 当存在空位置则使用空位置物体
        /// </summary>
        /// <returns></returns>
        public GameObject GetGrassEffect()
        {
            GameObject Effect = null;
            // Reuses the first effect that is inactive in the hierarchy. Only when none is free
            // does it load a new object from "EffectRoot" and add it to the pool.
            if (GrassEffectList.Count > 0)
                Effect = GrassEffectList.Find(obj => !obj.activeInHierarchy);
            if (Effect == null)
            {
                Effect = UnityExtensions.LoadRes("EffectRoot");
                GrassEffectList.Add(Effect);
                Effect.transform.SetParent(GrassEffectRoot.transform);
                Effect.transform.localPosition = Vector3.zero;
                Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            Effect.SetActive(true);
            return Effect;
        }
    }
    /// <summary>
    /// Per-level counters. CurStepCount counts down once per slide, starting from the table's max
    /// value, and FuhuoStep is the step count restored on revive.
    /// </summary>
    public class MissionData
    {
        public int MaxStepCount, CurStepCount, CurLevel;
        public string MissionCode;
        public int FuhuoStep;
        public MissionData(string missioncode, int maxCount, int curLevel)
        {
            CurLevel = curLevel;
            MissionCode = missioncode;
            MaxStepCount = maxCount;
            CurStepCount = TDLevelTable.GetData(CurLevel).max;
            FuhuoStep = TDLevelTable.GetData(CurLevel).addStep;
        }
    }
}
