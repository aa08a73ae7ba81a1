/*
 * Builds one tunnel section when the component starts. It gathers the section's rows and their
 * eight ring-position tiles, can light tiles in a random spiral pattern, then places signs, coins,
 * a repair pickup and enemies on them. Tiles are held as eight lists indexed 0 to 7 around the
 * ring (Bottom, BottomRight, Right, TopRight, Top, TopLeft, Left, BottomLeft), each ordered by
 * row, and every builder method receives this shared structure. Lighting must run first, because
 * signs and collectables read each tile's BeamState._beamOn. Sections chain through
 * GameState.GetScene()._setups: the pattern starts from the state recorded by the section at index
 * 1, and BuildSigns writes this section's last-row state into _myLastSectionState for the sections
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Setups : MonoBehaviour {

    public List<GameObject> _connectedSetups;
    /// <summary>
    /// Children whose name contains "Sec_", sorted by name in Start; each entry is one row of the
    /// tunnel, and its position in this list is the row index used by every ring list.
    /// </summary>
    public List<Transform> _beamParents;

    /// <summary>
    /// Prefabs loaded from Resources in Start and cloned by the builder methods; they are null
    /// until Start has run.
    /// </summary>
    GameObject _signPrefab;
    GameObject _turretPrefab;
    GameObject _wallPrefab;
    GameObject _coinCollectablePrefab;
    GameObject _repairCollectablePrefab;

    /// <summary>
    /// When false, no tiles are lit here and tiles keep their existing _beamOn values, which signs
    /// and collectables are then placed from.
    /// </summary>
    public bool _procedural = false;

    public static BuildTunnelSections TUNNELTYPE;
    /// <summary>
    /// Ranges for the random draws in MakeProceduralTunnel; Start passes this instance, not the
    /// static TUNNELTYPE.
    /// </summary>
    public BuildTunnelSections _tunnelSection;

    /// <summary>
    /// Written by BuildSigns from this section's last row and read through _setups by later
    /// sections' CheckLastBeamSet and BuildSigns.
    /// </summary>
    public LastSectionState _myLastSectionState;

    [Serializable]
    public class BuildTunnelSections {
        public TunnelType tunnelType;

        public int _widthMin;
        public int _widthMax;

        public int _lengthMin;
        public int _lengthMax;

        public int _gapsMin;
        public int _gapsMax;

        public int _skipforgapsMin;
        public int _skipforgapsMax;

        public int _offsetMax;
        public int _offsetMin;
    }

    [Serializable]
    public class LastSectionState {
        public bool bottom;
        public bool bottomleft;
        public bool bottomright;
        public bool left;
        public bool right;
        public bool topright;
        public bool topleft;
        public bool top;
    }

    /// <summary>
    /// Chosen by tunnelType in MakeProceduralTunnel: SpiralCounterClockwise steps the wall index
    /// upward, SpiralClockWise steps it downward, SpiralSplit draws both an upward and a downward
    /// band, and Random jumps the start wall randomly between runs.
    /// </summary>
    public enum TunnelType {
        SpiralCounterClockwise,
        SpiralClockWise,
        SpiralSplit,
        Random,
    }

   
    /// <summary>
    /// Everything is built once here, so a section's lit pattern and pickups are fixed after it
    /// starts; nothing in this class rebuilds them later.
    /// </summary>
    void Start() {
        _signPrefab = (GameObject)Resources.Load("Prefabs/Sign_Prefab");
        _turretPrefab = (GameObject)Resources.Load("Prefabs/TurretParent");
        _wallPrefab = (GameObject)Resources.Load("Prefabs/Fullblock_Prefab");
        _coinCollectablePrefab = (GameObject)Resources.Load("Prefabs/Collectable_Prefab");
        _repairCollectablePrefab = (GameObject)Resources.Load("Prefabs/Repair_Prefab");

        // Replacing the list drops any entries assigned in the inspector, so only children found
        // below count.
        _beamParents = new List<Transform>();

        //Beam cirlce center points lists

        List<Transform> _beamCircleCenter0 = new List<Transform>();
        List<Transform> _beamCircleCenter1 = new List<Transform>();
        List<Transform> _beamCircleCenter2 = new List<Transform>();
        List<Transform> _beamCircleCenter3 = new List<Transform>();
        List<Transform> _beamCircleCenter4 = new List<Transform>();
        List<Transform> _beamCircleCenter5 = new List<Transform>();
        List<Transform> _beamCircleCenter6 = new List<Transform>();
        List<Transform> _beamCircleCenter7 = new List<Transform>();

        // The outer index is the ring position that MakeProceduralTunnel and CheckLastBeamSet
        // count with: 0 Bottom, 1 BottomRight, 2 Right, 3 TopRight, 4 Top, 5 TopLeft, 6 Left, 7
        // BottomLeft.
        List<List<Transform>> _beamsCircleCenters = new List<List<Transform>>();

        _beamsCircleCenters.Add(_beamCircleCenter0);
        _beamsCircleCenters.Add(_beamCircleCenter1);
        _beamsCircleCenters.Add(_beamCircleCenter2);
        _beamsCircleCenters.Add(_beamCircleCenter3);
        _beamsCircleCenters.Add(_beamCircleCenter4);
        _beamsCircleCenters.Add(_beamCircleCenter5);
        _beamsCircleCenters.Add(_beamCircleCenter6);
        _beamsCircleCenters.Add(_beamCircleCenter7);

        //Put all the "Sec_" child gameobjects from the hierarchy
        //into the _beamParents list.

        foreach (Transform child in transform) {
            // Only direct children are visited, and any name containing "Sec_" anywhere is
            // accepted.
            if (child.name.Contains("Sec_")) {
                _beamParents.Add(child);
            }
        }

        // Names compare as text, so "Sec_10" sorts before "Sec_2"; row order, and therefore the
        // row index in every ring list, follows that text order.
        _beamParents = _beamParents.OrderBy(go => go.name).ToList();

        //Put all 16 _beamCircleCenters of each _beamParent into their
        //specific _beamCircleCenter list

        foreach (Transform _beamparent in _beamParents) {
            // Children with other names are ignored. If a section lacks one of the eight names,
            // that ring list is shorter and its later entries no longer line up with the same row
            // in the other lists.
            foreach (Transform _beamCircleCenter in _beamparent) {
                if (_beamCircleCenter.name.Equals("Bottom")) {
                    _beamCircleCenter0.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("BottomLeft")) {
                    _beamCircleCenter7.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("BottomRight")) {
                    _beamCircleCenter1.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("Left")) {
                    _beamCircleCenter6.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("Right")) {
                    _beamCircleCenter2.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("TopRight")) {
                    _beamCircleCenter3.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("TopLeft")) {
                    _beamCircleCenter5.Add(_beamCircleCenter);
                }

                else if (_beamCircleCenter.name.Equals("Top")) {
                    _beamCircleCenter4.Add(_beamCircleCenter);
                }
            }
        }

        //Load Screen doesn't have a tunnel database so we need t o make
        //sure that the './GameState.GetScene()' function doesn't get
        //called.

        if (Application.loadedLevelName == "StartScreen") {
            return;
        }

        //Build procedral tunnel
        MakeProceduralTunnel(_beamsCircleCenters, this._tunnelSection);

        //Build signs
        this.BuildSigns(_beamsCircleCenters);

        //Build collectables
        this.BuildCollectables(_beamsCircleCenters);


        //Build NMEs 
        if (GameState.GetScene().SpawnDelay()) {
            BuildNMES(_beamsCircleCenters);
        }
    }

    /// <summary>
    /// Lights beam tiles row by row (i from 0 to 15). Each run lights a band of adjacent walls for
    /// `length` rows, then the start wall shifts by `offset` around the ring. This does nothing
    /// unless _procedural is set.
    /// </summary>
    void MakeProceduralTunnel(List<List<Transform>> list, BuildTunnelSections tsection) {
        if (!this._procedural) {
            return;
        }

        bool _doublewide = false;
        bool _random = false;
        bool _counterclockwise = false;

        // Each draw excludes its max. Note the pairing: gaps is drawn from _skipforgaps bounds and
        // skip from _gaps bounds.
        int gaps = UnityEngine.Random.Range(tsection._skipforgapsMin,
                                            tsection._skipforgapsMax);
        int length = UnityEngine.Random.Range(tsection._lengthMin,
                                              tsection._lengthMax);
        int width = UnityEngine.Random.Range(tsection._widthMin,
                                             tsection._widthMax);
        int skip = UnityEngine.Random.Range(tsection._gapsMin,
                                            tsection._gapsMax);
        int offset = UnityEngine.Random.Range(tsection._offsetMin,
                                              tsection._offsetMax);

        // Copies because some values get  manipulated on
        // construction but we need them stay intact
        // for right side generations

        int _gaps = gaps;
        int _leftLength = length;
        int _width = width;
        int _skip = skip;

        // With no flag set (SpiralCounterClockwise), beamcollection increases, e.g. Bottom to
        // BottomRight to Right; _counterclockwise makes it decrease instead.
        switch (tsection.tunnelType) {
        case TunnelType.SpiralCounterClockwise:
            break;

        case TunnelType.SpiralClockWise:
            _counterclockwise = true;
            break;

        case TunnelType.SpiralSplit:
            _doublewide = true;
            break;

        case TunnelType.Random:
            _random = true;
            break;
        }

        // i is the current row, j counts runs left before a row is skipped, counter counts walls
        // within a row, counterlength counts rows within a run, and beamcollection is the wall
        // being lit.
        int i = 0;
        int j = gaps;
        int counter = 0;
        int counterlength = 0;
        int beamcollection = 0;
        // The start wall comes from the section at _setups[1], always read with counterclockwise
        // true, which picks its highest-indexed lit wall; 0 when the scene has no setups.
        int counterforlastbeamsetup = CheckLastBeamSet(1, true);

        if (!_random) {

            while (i < 16) {

                while (counterlength < length) {

                    beamcollection = counterforlastbeamsetup;

                    // Using `<=` lights width + 1 walls per row; width 1 lights two adjacent
                    // walls.
                    while (counter <= width) {

                        // Wraps before indexing; beamcollection moves one step per pass, so one
                        // correction to 0 or Count - 1 is enough.
                        if (beamcollection > (list.Count - 1)) {
                            beamcollection = 0;
                        }

                        else if (beamcollection < 0) {
                            beamcollection = (list.Count - 1);
                        }

                        list[beamcollection][i].GetComponent<BeamState>()._beamOn = true;

                        if (_counterclockwise == true) {
                            beamcollection--;
                        }

                        else {
                            beamcollection++;
                        }

                        counter++;
                    }

                    counter = 0;
                    i++;
                    counterlength++;

                    // Stops the run at the last row even if fewer than `length` rows were lit.
                    if (i > 15) {
                        break;
                    }
                }

                counterlength = 0;

                // beamcollection is already one step past the last lit wall. Example going upward
                // with width 1, length 2, offset 1 and start 0: rows 0 and 1 light walls 0 and 1,
                // beamcollection ends at 2, and the next run starts at 3.
                counterforlastbeamsetup = beamcollection;

                if (_counterclockwise) {
                    counterforlastbeamsetup -= offset;
                }
                else {
                    counterforlastbeamsetup += offset;
                }

                // Brings the next start back into 0..7, e.g. 9 becomes 1 and -2 becomes 6.
                if (counterforlastbeamsetup > 7) {
                    counterforlastbeamsetup -= 8;
                }
                else if (counterforlastbeamsetup < 0) {
                    counterforlastbeamsetup += 8;
                }

                // j counts runs down; once it reaches 0 and skips remain, row i is stepped over
                // and stays unlit, then j restarts. With gaps 2 and skip 1, the third run is
                // followed by one dark row, and no rows are skipped after skip hits 0.
                if (j > 0) {
                    j--;
                }

                else {
                    if (skip > 0) {
                        skip--;
                        i++;
                        j = gaps;
                    }

                }
            }

            // The second band starts on the same wall as the first but steps downward with `<`
            // (exactly width walls) and offset 0, so each run begins just past where the last
            // ended. Example width 2 from wall 0: walls 0 and 7 are lit, and the next run starts
            // at 6.
            if (_doublewide == true) {

                //reset previous numbers to make the
                //split tunnel more pliable to choas

                skip = _skip;
                length = _leftLength;
                width = _width;
                gaps = _gaps;

                i = 0;
                offset = 0;
                j = gaps;
                counter = 0;
                counterlength = 0;
                beamcollection = 0;
                counterforlastbeamsetup = CheckLastBeamSet(1, true);

                while (i < 16) {

                    while (counterlength < length) {

                        beamcollection = counterforlastbeamsetup;

                        while (counter < width) {

                            if (beamcollection > (list.Count - 1)) {
                                beamcollection = 0;
                            }

                            else if (beamcollection < 0) {
                                beamcollection = (list.Count - 1);
                            }

                            list[beamcollection][i].GetComponent<BeamState>()._beamOn = true;
                            beamcollection--;
                            counter++;
                        }

                        counter = 0;
                        i++;
                        counterlength++;

                        if (i > 15) {
                            break;
                        }
                    }

                    counterlength = 0;

                    counterforlastbeamsetup = beamcollection;

                    counterforlastbeamsetup -= offset;

                    if (counterforlastbeamsetup > 7) {
                        counterforlastbeamsetup -= 8;
                    }
                    else if (counterforlastbeamsetup < 0) {
                        counterforlastbeamsetup += 8;
                    }

                    if (j > 0) {
                        j--;
                    }

                    else {
                        if (skip > 0) {
                            skip--;
                            i++;
                            j = gaps;
                        }

                    }
                }

                return;
            }
        }

        //Random

        else {

            // Random runs light exactly width walls, and the index is advanced before lighting, so
            // the first lit wall is one past the start; start 3 with width 2 lights 4 and 5.
            while (i < 16) {

                while (counterlength < length) {

                    beamcollection = counterforlastbeamsetup;

                    while (counter < width) {

                        beamcollection++;

                        if (beamcollection > 7) {
                            beamcollection -= 8;
                        }
                        else if (beamcollection < 0) {
                            beamcollection += 8;
                        }

                        // After the ±8 wrap this only changes anything if a ring list count
                        // differs from 8.
                        if (beamcollection > (list.Count - 1)) {
                            beamcollection = 0;
                        }

                        else if (beamcollection < 0) {
                            beamcollection = (list.Count - 1);
                        }

                        list[beamcollection][i].GetComponent<BeamState>()._beamOn = true;

                        counter++;
                    }

                    counter = 0;
                    i++;
                    counterlength++;

                    if (i > 15) {
                        break;
                    }
                }

                counterlength = 0;

                // Range(0, 7) adds 0 to 6 to the last lit wall, so a run may begin on that same
                // wall; e.g. 6 plus 5 gives 11, wrapped to 3.
                counterforlastbeamsetup = (beamcollection + UnityEngine.Random.Range(0, 7));

                if (counterforlastbeamsetup > 7) {
                    counterforlastbeamsetup -= 8;
                }
                else if (counterforlastbeamsetup < 0) {
                    counterforlastbeamsetup += 8;
                }

                // Same gap and skipped-row rule as the spiral passes.
                if (j > 0) {
                    j--;
                }

                else {
                    if (skip > 0) {
                        skip--;
                        i++;
                        j = gaps;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Clones at the given world pose, then parents it; Unity's parent setter keeps the world
    /// position, so the clone stays put and afterwards moves with the tile. Returning the clone
    /// lets callers reposition it.
    /// </summary>
    GameObject SpawnGamePlayObject(GameObject thing, Vector3 pos, Quaternion rot, Transform parent) {
        GameObject t = (GameObject)Instantiate(thing, pos, rot);
        t.transform.parent = parent;
        return t;
    }

    /// <summary>
    /// Places warning signs where a lit lane ends, both at the seam with the previous section and
    /// inside this one, and records which walls end lit in _myLastSectionState. It indexes
    /// _setups[1] and _setups[2] whenever the list is non-empty, so that list needs at least three
    /// entries by then.
    /// </summary>
    void BuildSigns(List<List<Transform>> list) {
        if (GameState.GetScene()._setups.Count > 0) {

            foreach (List<Transform> wallBeams in list) {

                // Seam signs are only placed for the sections at _setups[1] and _setups[2], each
                // compared with the entry just before it; a section at any other index gets none.
                if (GameState.GetScene()._setups[1] == this.gameObject) {

                    Setups mypreviousSetups = GameState.GetScene()._setups[0].GetComponent<Setups>();
                    // wallBeams[0] is this wall's first row; all tiles in one ring list share a
                    // name, so the name picks the flag to compare. A sign appears when the
                    // previous section's last row on this wall was lit and this first row is dark.
                    BeamState beamstate = wallBeams[0].GetComponent<BeamState>();

                    if (beamstate.transform.name.Equals("Bottom")) {

                        if (mypreviousSetups._myLastSectionState.bottom) {

                            if (!beamstate._beamOn) {

                                //Spawn bottom sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("BottomLeft")) {

                        if (mypreviousSetups._myLastSectionState.bottomleft) {

                            if (!beamstate._beamOn) {

                                //Spawn bottomleft sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("BottomRight")) {

                        if (mypreviousSetups._myLastSectionState.bottomright) {

                            if (!beamstate._beamOn) {

                                //Spawn bottomright sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("Left")) {

                        if (mypreviousSetups._myLastSectionState.left) {

                            if (!beamstate._beamOn) {

                                //Spawn left sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("Right")) {

                        if (mypreviousSetups._myLastSectionState.right) {

                            if (!beamstate._beamOn) {

                                //Spawn right sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("TopLeft")) {

                        if (mypreviousSetups._myLastSectionState.topleft) {

                            if (!beamstate._beamOn) {

                                //Spawn topleft sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("TopRight")) {

                        if (mypreviousSetups._myLastSectionState.topright) {

                            if (!beamstate._beamOn) {

                                //Spawn topright sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("Top")) {

                        if (mypreviousSetups._myLastSectionState.top) {

                            if (!beamstate._beamOn) {

                                //Spawn top sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }
                }

                if (GameState.GetScene()._setups[2] == this.gameObject) {

                    // Same seam test as above, with the section at index 1 as the previous one.
                    Setups mypreviousSetups = GameState.GetScene()._setups[1].GetComponent<Setups>();
                    BeamState beamstate = wallBeams[0].GetComponent<BeamState>();

                    if (beamstate.transform.name.Equals("Bottom")) {

                        if (mypreviousSetups._myLastSectionState.bottom) {

                            if (!beamstate._beamOn) {

                                //Spawn bottom sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("BottomLeft")) {

                        if (mypreviousSetups._myLastSectionState.bottomleft) {

                            if (!beamstate._beamOn) {

                                //Spawn bottomleft sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("BottomRight")) {

                        if (mypreviousSetups._myLastSectionState.bottomright) {

                            if (!beamstate._beamOn) {

                                //Spawn bottomright sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("Left")) {

                        if (mypreviousSetups._myLastSectionState.left) {

                            if (!beamstate._beamOn) {

                                //Spawn left sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("Right")) {

                        if (mypreviousSetups._myLastSectionState.right) {

                            if (!beamstate._beamOn) {

                                //Spawn right sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("TopLeft")) {

                        if (mypreviousSetups._myLastSectionState.topleft) {

                            if (!beamstate._beamOn) {

                                //Spawn topleft sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }

                    else if (beamstate.transform.name.Equals("TopRight")) {

                        if (mypreviousSetups._myLastSectionState.topright) {

                            if (!beamstate._beamOn) {

                                //Spawn topright sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }


                        }
                    }

                    else if (beamstate.transform.name.Equals("Top")) {

                        if (mypreviousSetups._myLastSectionState.top) {

                            if (!beamstate._beamOn) {

                                //Spawn top sign
                                SpawnGamePlayObject(this._signPrefab, beamstate.transform.position, beamstate.transform.rotation, beamstate.transform);
                            }
                        }
                    }
                }

                // Compares each row with the next, from row 0 on, so a lit lane that goes dark
                // at row 1 gets its sign too.
                for (int i = 0; i < wallBeams.Count - 1; i++) {

                    BeamState currentbeamstate = wallBeams[i].GetComponent<BeamState>();
                    BeamState nextbeamstate = wallBeams[i + 1].GetComponent<BeamState>();

                    // The sign goes on the first dark tile after a lit one. WhatCollectable is
                    // asked once per such edge, and only jumpTribleOverRed adds coins, at height 5
                    // and 0, 5 and 10 forward of that tile.
                    if (currentbeamstate._beamOn && !nextbeamstate._beamOn) {

                        SpawnGamePlayObject(this._signPrefab, nextbeamstate.transform.position, nextbeamstate.transform.rotation, nextbeamstate.transform);

                        switch (GameState.WhatCollectable()) {
                        case GameState.CollectableToSpawn.jumpTribleOverRed:
                            PositionCollectables(SpawnGamePlayObject(this._coinCollectablePrefab, nextbeamstate.transform.position, nextbeamstate.transform.rotation, nextbeamstate.transform), new Vector3(0, 5, 0));
                            PositionCollectables(SpawnGamePlayObject(this._coinCollectablePrefab, nextbeamstate.transform.position, nextbeamstate.transform.rotation, nextbeamstate.transform), new Vector3(0, 5, 5));
                            PositionCollectables(SpawnGamePlayObject(this._coinCollectablePrefab, nextbeamstate.transform.position, nextbeamstate.transform.rotation, nextbeamstate.transform), new Vector3(0, 5, 10));
                            break;
                        }
                    }
                }

                //Assess last beamstate for lastsection state
                BeamState bstate = wallBeams[wallBeams.Count - 1].GetComponent<BeamState>();

                if (bstate.transform.name.Equals("Bottom") && bstate._beamOn) {
                    this._myLastSectionState.bottom = true;
                }

                else if (bstate.transform.name.Equals("BottomLeft") && bstate._beamOn) {
                    this._myLastSectionState.bottomleft = true;
                }

                else if (bstate.transform.name.Equals("BottomRight") && bstate._beamOn) {
                    this._myLastSectionState.bottomright = true;
                }

                else if (bstate.transform.name.Equals("Left") && bstate._beamOn) {
                    this._myLastSectionState.left = true;
                }

                else if (bstate.transform.name.Equals("Right") && bstate._beamOn) {
                    this._myLastSectionState.right = true;
                }

                else if (bstate.transform.name.Equals("TopRight") && bstate._beamOn) {
                    this._myLastSectionState.topright = true;
                }

                else if (bstate.transform.name.Equals("TopLeft") && bstate._beamOn) {
                    this._myLastSectionState.topleft = true;
                }

                else if (bstate.transform.name.Equals("Top") && bstate._beamOn) {
                    this._myLastSectionState.top = true;
                }
            }
        }
    }


    /*     
        Will check the Last inserted tunnel section and find the last
        parameter status as, for instance, for each collumn on the current
        tunnel section i want to see if the last section it had a part
        on the bottom but not one sbove it, or if the last one was
        conected to the one sbove
    */


    int CheckLastBeamSet(int prevsetupsindex, bool counterclockwise) {
        int returnValue = 0;

        if (GameState.GetScene()._setups.Count == 0) {
            return returnValue;
        }

        Setups mypreviousSetups = GameState.GetScene()._setups[prevsetupsindex].GetComponent<Setups>();

        if (counterclockwise) {
            if (mypreviousSetups._myLastSectionState.bottom) {
                returnValue = 0;
            }

            if (mypreviousSetups._myLastSectionState.bottomright) {
                returnValue = 1;
            }

            if (mypreviousSetups._myLastSectionState.right) {
                returnValue = 2;
            }

            if (mypreviousSetups._myLastSectionState.topright) {
                returnValue = 3;
            }

            if (mypreviousSetups._myLastSectionState.top) {
                returnValue = 4;
            }

            if (mypreviousSetups._myLastSectionState.topleft) {
                returnValue = 5;
            }

            if (mypreviousSetups._myLastSectionState.left) {
                returnValue = 6;
            }

            if (mypreviousSetups._myLastSectionState.bottomleft) {
                returnValue = 7;
            }
        }

        else {
            if (mypreviousSetups._myLastSectionState.bottom) {
                returnValue = 0;
            }

            if (mypreviousSetups._myLastSectionState.bottomleft) {
                returnValue = 7;
            }

            if (mypreviousSetups._myLastSectionState.left) {
                returnValue = 6;
            }

            if (mypreviousSetups._myLastSectionState.topleft) {
                returnValue = 5;
            }

            if (mypreviousSetups._myLastSectionState.top) {
                returnValue = 4;
            }

            if (mypreviousSetups._myLastSectionState.topright) {
                returnValue = 3;
            }

            if (mypreviousSetups._myLastSectionState.right) {
                returnValue = 2;
            }

            if (mypreviousSetups._myLastSectionState.bottomright) {
                returnValue = 1;
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Makes three separate spawn picks, each on a random wall at a fixed row, and asks
    /// WhatShouldISpawn separately for each, so one section can get up to three spawns of mixed
    /// kinds.
    /// </summary>
    void BuildNMES(List<List<Transform>> beamsets) {
        //lets start spawning enemies that are stationed on the tunnel walls
        // Random.Range(1, 2) always returns 1, so the tiles used are rows 2, 9 and 14.
        Transform trans1 = beamsets[UnityEngine.Random.Range(0, 8)][1 + UnityEngine.Random.Range(1, 2)];

        // Nothing uses no tile; FlyingTurret ignores the tile and has the scene spawn at a random
        // FlyingSpawnLocations value; Turret is placed whether the tile is lit or not; Wall only
        // on a lit tile.
        switch (GameState.WhatShouldISpawn()) {
        case GameState.ThingToSpawn.Nothing:
            break;

        case GameState.ThingToSpawn.FlyingTurret:
            // The int Range excludes its max, so every enum value can be chosen.
            Array values = Enum.GetValues(typeof(Scene.FlyingSpawnLocations));
            GameState.GetScene().SpawnFlyingTurret((Scene.FlyingSpawnLocations)values.GetValue(UnityEngine.Random.Range(0, values.Length)), false);
            break;

        case GameState.ThingToSpawn.Turret:
            SpawnGamePlayObject(this._turretPrefab, trans1.position, trans1.rotation, trans1);
            break;

        case GameState.ThingToSpawn.Wall:
            if (trans1.GetComponent<BeamState>()._beamOn) {
                SpawnGamePlayObject(this._wallPrefab, trans1.position, trans1.rotation, trans1);
            }
            break;
        }

        // Same choice as for trans1, drawn independently.
        Transform trans2 = beamsets[UnityEngine.Random.Range(0, 8)][8 + UnityEngine.Random.Range(1, 2)];

        switch (GameState.WhatShouldISpawn()) {
        case GameState.ThingToSpawn.Nothing:
            break;

        case GameState.ThingToSpawn.FlyingTurret:
            Array values = Enum.GetValues(typeof(Scene.FlyingSpawnLocations));
            GameState.GetScene().SpawnFlyingTurret((Scene.FlyingSpawnLocations)values.GetValue(UnityEngine.Random.Range(0, values.Length)), false);
            break;

        case GameState.ThingToSpawn.Turret:
            SpawnGamePlayObject(this._turretPrefab, trans2.position, trans2.rotation, trans2);
            break;

        case GameState.ThingToSpawn.Wall:
            if (trans2.GetComponent<BeamState>()._beamOn) {
                SpawnGamePlayObject(this._wallPrefab, trans2.position, trans2.rotation, trans2);
            }
            break;
        }

        // Same choice again, drawn independently.
        Transform trans3 = beamsets[UnityEngine.Random.Range(0, 8)][15 - UnityEngine.Random.Range(1, 2)];

        switch (GameState.WhatShouldISpawn()) {
        case GameState.ThingToSpawn.Nothing:
            break;

        case GameState.ThingToSpawn.FlyingTurret:
            Array values = Enum.GetValues(typeof(Scene.FlyingSpawnLocations));
            GameState.GetScene().SpawnFlyingTurret((Scene.FlyingSpawnLocations)values.GetValue(UnityEngine.Random.Range(0, values.Length)), false);
            break;

        case GameState.ThingToSpawn.Turret:
            SpawnGamePlayObject(this._turretPrefab, trans3.position, trans3.rotation, trans3);
            break;

        case GameState.ThingToSpawn.Wall:
            if (trans3.GetComponent<BeamState>()._beamOn) {
                SpawnGamePlayObject(this._wallPrefab, trans3.position, trans3.rotation, trans3);
            }
            break;
        }
    }

    /// <summary>
    /// The final local position is offset in the tile's space, so the tile's rotation and scale
    /// apply; (0, 5, 10) puts the pickup 5 units up and 10 forward in the tile's frame.
    /// </summary>
    void PositionCollectables(GameObject col, Vector3 offset) {
        col.transform.position = Vector3.zero;
        col.transform.localPosition = offset;
    }

    /// <summary>
    /// Optionally puts one repair pickup, then on every lit tile of every wall asks WhatCollectable
    /// once and places coins: plain patterns at height 0, jump patterns at height 5, spaced at 5,
    /// 10 or 15 forward.
    /// </summary>
    void BuildCollectables(List<List<Transform>> list) {

        // The repair pickup goes on the first lit row of one random wall (0..7), and at most one
        // is placed per section. If that wall has no lit row, none is placed.
        List<Transform> beamcollectables = list[UnityEngine.Random.Range(0, 8)];

        // The wall is drawn before this check, so a random value is drawn even when no repair
        // pickup is wanted.
        if (GameState.RepairCollectable()) {
            foreach (Transform t in beamcollectables) {
                if (t.GetComponent<BeamState>()._beamOn) {
                    PositionCollectables(SpawnGamePlayObject(this._repairCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 5, 0));
                    break;
                }
            }
        }

        foreach (List<Transform> wallBeams in list) {

            foreach (Transform t in wallBeams) {
                if (t.GetComponent<BeamState>()._beamOn) {

                    // A value with no case here, such as jumpTribleOverRed used by BuildSigns,
                    // places nothing.
                    switch (GameState.WhatCollectable()) {
                    case GameState.CollectableToSpawn.doubleCollectable:
                        //add coinpick and reposition
                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 5));

                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 15));

                        break;

                    case GameState.CollectableToSpawn.jumpSingle:
                        //add coinpick and reposition
                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 5, 10));
                        break;

                    case GameState.CollectableToSpawn.jumpTriple:
                        //add coinpick and reposition
                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 5, 5));

                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 5, 10));

                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 5, 15));

                        break;

                    case GameState.CollectableToSpawn.nothing:
                        break;

                    case GameState.CollectableToSpawn.singleCollectable:
                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 10));
                        break;

                    case GameState.CollectableToSpawn.tripleCollectable:
                        //add coinpick and reposition
                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 5));

                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 10));

                        PositionCollectables(SpawnGamePlayObject(_coinCollectablePrefab, t.position, t.rotation, t), new Vector3(0, 0, 15));

                        break;
                    }
                }
            }
        }
    }
}
