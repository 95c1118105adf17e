/*
 * Runs the title menu scene by moving the main camera between preset poses in camPR and swapping
 * which groups of buttons are visible, either on the chapter side (IsDream false) or on the dream
 * side. Start collects the button groups from named scene parents, builds the dream level grid and
 * then puts the scene at the dream view. Handlers set SceneManager.currentStage and a camera
 * index, hide one button group and show another after a short delay, then restart CRMoveCamera,
 * handing the previous handle in corMoveCamera to StopStartCoroutine. Level buttons load a scene
 * named from the stage, and their lock state comes from LevelLockManager unless isDebug, kept in
 * PlayerPrefs, is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 메뉴화면 전체의 동작을 총괄한다. 
/// 첫 게임시작시 나오는 동화책 메뉴의  버튼과, 
/// 챕터 선택화면에서 카메라 위치에 따라 보여지는 버튼을 제어한다. 
/// 레벨이 잠겨있는지도 체크한다. 
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    public RectTransform btnTurnLeft; //챕터4 일때 나오는 버튼    

    public GameObject castle; //꿈나라에 있는 성 
    public GameObject cameraObj;

    /// <summary>
    /// Cached from Camera.main in Start; only its orthographicSize is changed here, while position
    /// and rotation are applied to cameraObj.
    /// </summary>
    Camera camera;
    //for camera
    public HJCamTrans[] camPR; //0: chapter select, 1 ~ 4 : chapter view, 5 : dream view, 6 ~ 11 : dream map view

    //챕터별 레벨 버튼의 위치
    public Vector3[] posCh1BtnLevels;
    /// <summary>
    /// Each of these arrays is indexed by level minus one, and its length sets how many level
    /// buttons CRShowBtnLevels turns on for that chapter.
    /// </summary>
    public Vector3[] posCh2BtnLevels;
    public Vector3[] posCh3BtnLevels;
    public Vector3[] posCh4BtnLevels;

    public Transform menuAbout;
    public Transform menuSetting;

    public RectTransform btnBack;  //back에는 about 과 setting 제어를 말소시킨다.
    public RectTransform btnAbout;   //RectTransform에는 hide show가 없음? setActive로 사용하자.
    public RectTransform btnSetting;

    /// <summary>
    /// Fraction of the remaining gap that CRMoveCamera covers per second, and a factor in the turn
    /// speed of CRTurnCamera.
    /// </summary>
    public float cameraSmooth = 1.0f;
    AudioClip auButton;

    [HideInInspector]
    public bool isDebug = false;

    public RectTransform prefBtnLevel;
    /// <summary>
    /// Built once in MakeBtnLevelsInDream; entry i is the button for level i + 1.
    /// </summary>
    RectTransform[] btnLevelDreams;

    /// <summary>
    /// Stops TouchTurnLeft from starting a second turn while one is running; cleared when the turn
    /// ends, and by TouchChapt after it stops all coroutines.
    /// </summary>
    Boolean isCameraTurning = false;
    /// <summary>
    /// Handle of the latest camera move, passed back to StopStartCoroutine each time a new move
    /// starts.
    /// </summary>
    Coroutine corMoveCamera;

    protected override void UserAwake()
    {
        base.UserAwake();
        auButton = Resources.Load("Sounds/auButton", typeof(AudioClip)) as AudioClip;

        #region Debug
        if (PlayerPrefs.HasKey("Debug"))
        {
            // Only 1 and -1 are ever written, so any non-negative value counts as on.
            isDebug = PlayerPrefs.GetInt("Debug") >= 0 ? true : false;
        }
        else
        {
            // First launch: write -1 so the key exists and debug mode starts off.
            isDebug = false;
            PlayerPrefs.SetInt("Debug", -1);
        }
        #endregion
    }

    // Use this for initialization
    void Start()
    {
        // The order matters: all three button groups and the dream grid must exist before Reset,
        // because its Hide calls loop over them.
        camera = Camera.main;
        btnChapts = ChildObjects("BtnChapts");
        btnDreams = ChildObjects("BtnDreams");
        btnLevels = Array.ConvertAll(ChildObjects("BtnLevels"), obj => (RectTransform)obj.transform);
        MakeBtnLevelsInDream();
        Reset();
    }

    //씬에서 부모 오브젝트의 자식들을 순서대로 가져온다.
    GameObject[] ChildObjects(string parentName)
    {
        // GameObject.Find only finds active objects, so the named parent must be active in the
        // scene; children come back in sibling order, which sets the button order.
        Transform parent = GameObject.Find(parentName).transform;
        GameObject[] objs = new GameObject[parent.childCount];
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = parent.GetChild(i).gameObject;
        }
        return objs;
    }

    void Reset()
    {
        // The scene opens at the dream view (index 5), snapped at once so the move started below
        // has nothing left to animate.
        camIndex = 5;
        cameraObj.transform.position = camPR[5].position;
        cameraObj.transform.rotation = Quaternion.Euler(camPR[5].rotationV3);
        camera.orthographicSize = camPR[5].size;

        btnTurnLeft.gameObject.SetActive(false);

        Singleton<SceneManager>.Instance.IsDream = true;

        HideBtnChapts();
        HideBtnLevels();
        StartCoroutine(CRShowBtnDreams());

        corMoveCamera = StopStartCoroutine(corMoveCamera, CRMoveCamera(camPR[camIndex]));
    }


    /// <summary>
    /// Eases cameraObj's position and rotation and the camera's orthographicSize toward targetCam,
    /// each on its own, snapping each one once it is within 0.1.
    /// </summary>
    IEnumerator CRMoveCamera(HJCamTrans targetCam)
    {
        
        Quaternion targetRotation = Quaternion.Euler(targetCam.rotationV3);
        int matched = 0;

        // Bits 1, 2 and 4 mark position, rotation and size as done; the loop ends when matched
        // reaches 7. A snapped value matches again on later passes, so a bit never needs clearing.
        while (matched != (1 + 2 + 4))  //all matched
        {
            if (Common.AlmostEqualV3(cameraObj.transform.position, targetCam.position, 0.1f))
            {
                cameraObj.transform.position = targetCam.position;
                matched |= 1;
            }
            else
            {
                // With cameraSmooth 1 and a frame time of 0.02 s, each step covers 2% of what is
                // left, so motion slows near the end and finishes through the snap above.
                cameraObj.transform.position = Vector3.Lerp(cameraObj.transform.position, targetCam.position, cameraSmooth * Time.deltaTime);
            }
            if (Common.AlmostEqualQuaterion(cameraObj.transform.rotation, targetRotation, 0.1f))
            {
                cameraObj.transform.rotation = targetRotation;
                matched |= 2;
            }
            else
            {
                cameraObj.transform.rotation = Quaternion.Lerp(cameraObj.transform.rotation, targetRotation, cameraSmooth * Time.deltaTime);
            }

            if (Common.AlmostEqualFloat(camera.orthographicSize, targetCam.size, 0.1f))
            {
                camera.orthographicSize = targetCam.size;
                matched |= 4;
            }
            else
            {
                camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetCam.size, cameraSmooth * Time.deltaTime);
            }

            yield return new WaitForFixedUpdate();
        }

        // The turn button only appears once the camera has settled on the chapter 4 view on the
        // chapter side.
        if (!Singleton<SceneManager>.Instance.IsDream && SceneManager.currentStage == 4)
        {
            btnTurnLeft.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Orbits the camera 90 degrees around the castle, snaps to the exact angle and then shows the
    /// level button that faces that angle.
    /// </summary>
    IEnumerator CRTurnCamera()
    {
        isCameraTurning = true;

        Vector3 tmp = cameraObj.transform.eulerAngles;
        tmp.y = cameraObj.transform.eulerAngles.y + 90;

        // For example, 270 + 90 gives 360, which is stored as 0.
        if (tmp.y >= 350)  //360이랑 값이 같아야 될것 같지만 조금 더 굴러가서 360 이상으로 튕김. 
        {
            tmp.y = 0;
        }

        // Level buttons stay hidden while the view is turning and come back through
        // ShowChapt4LevelButton at the end.
        HideBtnLevels();

        float delta = 0;
        while (true)
        {
            // Degrees for this step: with cameraSmooth 1 and 0.02 s, 0.2 degrees, so about 450
            // steps for a quarter turn.
            delta = Time.deltaTime * cameraSmooth * 10;

            if (Common.AlmostEqualFloat(cameraObj.transform.eulerAngles.y, tmp.y, 1))
            {
                break;
            }

            cameraObj.transform.RotateAround(castle.transform.position, Vector3.up, delta);
            yield return new WaitForFixedUpdate();
        }

        // Sets the exact target so the angle checks in ShowChapt4LevelButton see a clean multiple
        // of 90.
        cameraObj.transform.eulerAngles = tmp;

        isCameraTurning = false;

        ShowChapt4LevelButton(tmp.y);
    }

    //꿈나라 맵 선택에서 사용할 40개의 레벨 버튼을 만든다. 
    void MakeBtnLevelsInDream()
    {
        // Lays out LEVELS_PER_STAGE buttons in a 10-column grid sized from the canvas reference
        // resolution, with a 50-unit left margin and a 130-unit top margin.
        Transform trsrButtionLevelsInDream = GameObject.Find("ButtonLevelsInDream").transform;
        int count = SceneManager.LEVELS_PER_STAGE;

        GameObject canvas = GameObject.Find("Canvas");
        CanvasScaler canvasScaler = canvas.GetComponent<CanvasScaler>();

        float width = canvasScaler.referenceResolution.x;
        float height = canvasScaler.referenceResolution.y;

        float btnSize = 64;

        // For example, a 1280 x 720 reference gives spaceW = (1280 - 100 - 640) / 9 = 60 and
        // spaceH = (720 - 230 - 256) / 3 = 78.
        float spaceW = (width - 100 - (btnSize * 10)) / 9;
        float spaceH = (height - 230 - (btnSize * 4)) / 3; //buttonPrefab is 10 x 4 

        btnLevelDreams = new RectTransform[count];

        for (int i = 0; i < count; ++i)
        {
            // Column is i % 10 and row is i / 10, so i = 23 sits at column 3, row 2: x = 50 + 3 *
            // 124 = 422 with the sample spacing above.
            float xx = 50 + (i % 10) * (btnSize + spaceW);
            float yy = -(130 + (i / 10) * (btnSize + spaceH));

            btnLevelDreams[i] = Instantiate(prefBtnLevel) as RectTransform;
            btnLevelDreams[i].SetParent(trsrButtionLevelsInDream);
            // A top-left pivot makes anchoredPosition the button's top-left corner, and the
            // negative y places rows downward.
            btnLevelDreams[i].pivot = new Vector2(0, 1);
            btnLevelDreams[i].name = string.Format("BtnLevel{0:00}", i + 1);
            btnLevelDreams[i].localScale = new Vector3(1, 1, 1);
            btnLevelDreams[i].anchoredPosition = new Vector2(xx, yy);

            Text txt = btnLevelDreams[i].GetComponentInChildren<Text>();
            txt.text = string.Format("{0}", i + 1);

            Button btnButton = btnLevelDreams[i].GetComponent<Button>();
            // A fresh local is made on each pass so each listener captures its own level number
            // rather than the loop counter.
            int level = i + 1;
            btnButton.onClick.AddListener(() => TouchLevelInDream(level));

            // Kept hidden until a dream map is chosen through TouchMenu.
            btnLevelDreams[i].gameObject.SetActive(false);
        }
    }


    //챕터4에서 카메라 각도에 맞는 레벨 버튼을 보여준다. 
    void ShowChapt4LevelButton(float angle)
    {
        int buttonIndex = 0;
        btnBack.gameObject.SetActive(true);

        // Any angle within 10 degrees of 0, 90, 180 or 270 picks level 1, 2, 3 or 4 of chapter 4.
        if (Common.AlmostEqualFloat(angle, 0, 10))
        {
            buttonIndex = 1;
        }
        else if (Common.AlmostEqualFloat(angle, 90, 10))
        {
            buttonIndex = 2;
        }
        else if (Common.AlmostEqualFloat(angle, 180, 10))
        {
            buttonIndex = 3;
        }
        else if (Common.AlmostEqualFloat(angle, 270, 10))
        {
            buttonIndex = 4;
        }

        SetLevelButttonState(4, buttonIndex);
        // At 270 degrees both level 4 and level 5 are shown.
        if (buttonIndex == 4)  //카메라 회전이 270 ~ 360 에서 흔들리는 것 방지를 위해서 아래와 같이 처리
        {
            buttonIndex += 1;
            SetLevelButttonState(4, buttonIndex);
        }
    }

    #region show/hide button
    IEnumerator CRShowBtnDreams()
    {
        btnTurnLeft.gameObject.SetActive(false);
        // The half-second wait lets the camera move get under way before the buttons appear.
        yield return new WaitForSeconds(0.5f);

        foreach (GameObject obj in btnDreams)
        {
            obj.SetActive(true);
        }
    }

    void HideBtnDreams()
    {
        for (int i = 0; i < btnDreams.Length; i++)
        {
            GameObject obj = btnDreams[i];
            obj.SetActive(false);
        }
    }

    GameObject[] btnChapts;
    IEnumerator CRShowBtnChapts()
    {
        btnTurnLeft.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        foreach (GameObject obj in btnChapts)
        {
            obj.SetActive(true);
        }
    }

    void HideBtnChapts()
    {
        foreach (GameObject obj in btnChapts)
        {
            obj.SetActive(false);
        }
    }

    RectTransform[] btnLevels;
    GameObject[] btnDreams;
    int camIndex;

    /// <summary>
    /// pLevel is 1-based, and the lock is checked against the current stage; a locked button stays
    /// visible but cannot be pressed and has its number hidden.
    /// </summary>
    void SetLevelButtonStateInDream(int pLevel)
    {
        btnLevelDreams[pLevel - 1].gameObject.SetActive(true);
        Button btn = btnLevelDreams[pLevel - 1].GetComponent<Button>();
        Text btnText = btnLevelDreams[pLevel - 1].GetComponentInChildren<Text>();
        if (isDebug)
        {
            btn.interactable = true;
            btnText.enabled = true;
        }

        else if (LevelLockManager.IsLock(SceneManager.currentStage, pLevel))
        {
            btn.interactable = false;
            btnText.enabled = false;
        }
        else
        {
            btn.interactable = true;
            btnText.enabled = true;
        }

    }

    /// <summary>
    /// pLevel is 1-based and indexes both btnLevels and the chapter's position array; the same
    /// buttons are reused for every chapter and only moved.
    /// </summary>
    void SetLevelButttonState(int pChapt, int pLevel)
    {
        btnLevels[pLevel - 1].gameObject.SetActive(true);
        Button btn = btnLevels[pLevel - 1].GetComponent<Button>();
        Text btnText = btnLevels[pLevel - 1].GetComponentInChildren<Text>();
        if (isDebug)
        {
            btn.interactable = true;
            btnText.enabled = true;
        }

        else if (LevelLockManager.IsLock(pChapt, pLevel))
        {
            btn.interactable = false;
            btnText.enabled = false;
        }
        else
        {
            btn.interactable = true;
            btnText.enabled = true;
        }

        // A chapter outside 1 to 4 leaves the button wherever it was last placed.
        switch (pChapt)
        {
            case 1:
                btnLevels[pLevel - 1].anchoredPosition = posCh1BtnLevels[pLevel - 1];
                break;
            case 2:
                btnLevels[pLevel - 1].anchoredPosition = posCh2BtnLevels[pLevel - 1];
                break;
            case 3:
                btnLevels[pLevel - 1].anchoredPosition = posCh3BtnLevels[pLevel - 1];
                break;
            case 4:
                btnLevels[pLevel - 1].anchoredPosition = posCh4BtnLevels[pLevel - 1];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// pos is only read on the chapter side, where its length sets how many buttons are shown.
    /// </summary>
    void ShowBtnLevels(Vector3[] pos = null)
    {
        if (Singleton<SceneManager>.Instance.IsDream)
        {
            StartCoroutine(CRShowBtnLevelsInDream());
        }
        else
        {
            StartCoroutine(CRShowBtnLevels(pos));
        }
    }
    IEnumerator CRShowBtnLevelsInDream()
    {
        // About and Setting give way to Back while level buttons are up, and HideBtnLevels swaps
        // them back.
        btnAbout.gameObject.SetActive(false);
        btnSetting.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < btnLevelDreams.Length; ++i)
        {
            SetLevelButtonStateInDream(i + 1);
        }

        btnBack.gameObject.SetActive(true);
    }

    IEnumerator CRShowBtnLevels(Vector3[] pos)
    {
        btnAbout.gameObject.SetActive(false);
        btnSetting.gameObject.SetActive(false);

        // The stage is read before the wait, so the buttons match the chapter chosen when the
        // coroutine started.
        int chapt = SceneManager.currentStage;
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < pos.Length; ++i)
        {
            SetLevelButttonState(chapt, i + 1);
        }

        btnBack.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes both show coroutines: hides every level button on both sides, hides Back and brings
    /// back About and Setting.
    /// </summary>
    void HideBtnLevels()
    {
        foreach (RectTransform btn in btnLevels)
        {
            btn.gameObject.SetActive(false);
        }
        foreach (RectTransform btn in btnLevelDreams)
        {
            btn.gameObject.SetActive(false);
        }
        btnBack.gameObject.SetActive(false);
        btnAbout.gameObject.SetActive(true);
        btnSetting.gameObject.SetActive(true);
    }

    void ShowMenuAbout(bool show)
    {
        menuAbout.gameObject.SetActive(show);   
    }

    void ShowMenuSetting(bool show)
    {
        menuSetting.gameObject.SetActive(show);
    }
    #endregion

    /// <summary>
    /// Opens a chapter on the chapter side from the pressed button's name, sending the camera to
    /// that chapter's pose.
    /// </summary>
    public void TouchChapt(string name)
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        Vector3[] btns;

        // The name is matched by the digit it contains, tested in the order 1, 2, 3; a name such
        // as "BtnChapt3" picks chapter 3, and one with none of these picks chapter 4.
        if (name.Contains("1"))
        {
            camIndex = 1;
            btns = posCh1BtnLevels;
        }
        else if (name.Contains("2"))
        {
            camIndex = 2;
            btns = posCh2BtnLevels;
        }
        else if (name.Contains("3"))
        {
            camIndex = 3;
            btns = posCh3BtnLevels;
        }
        else
        {
            camIndex = 4;
            btns = posCh4BtnLevels;
        }

        SceneManager.currentStage = camIndex;
        // Cancels any pending button reveal or turn, which is why the turning flag is reset by
        // hand next.
        StopAllCoroutines();
        isCameraTurning = false;
        HideBtnChapts();
        // Chapter 4 shows just the level facing the starting angle of 0 at once, and the other
        // levels appear by turning the camera.
        if (name.Contains("4"))
        {
            HideBtnLevels();
            ShowChapt4LevelButton(0);
        }
        else
        {
            ShowBtnLevels(btns);
        }
        corMoveCamera = StopStartCoroutine(corMoveCamera, CRMoveCamera(camPR[camIndex]));
    }


    public static GameObject sparkleFx;
    public void TouchLevel(string name)
    {
        Singleton<AudioManager>.Instance.FadeOutMusic(null);
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        // Button names carry the level number, so "BtnLevel07" gives level 7.
        int level = int.Parse(name.Replace("BtnLevel", string.Empty));

        string sceneName = string.Format("Chapter{0}", SceneManager.currentStage);

        Singleton<SceneManager>.Instance.LoadScene(sceneName, level);
    }

    /// <summary>
    /// Level number comes from the listener captured in MakeBtnLevelsInDream; the scene name is
    /// "Dream" plus the current stage.
    /// </summary>
    public void TouchLevelInDream(int pLevel)
    {
        HideBtnLevels();
        Singleton<AudioManager>.Instance.FadeOutMusic(null);
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        string sceneName = string.Format("Dream{0}", SceneManager.currentStage);

        Singleton<SceneManager>.Instance.LoadScene(sceneName, pLevel);
    }

    /// <summary>
    /// Unlike the touch handlers, sets both the stage and the level before loading that stage's
    /// dream scene.
    /// </summary>
    public void GotoMap(int pStage, int pLevel)
    {
        SceneManager.currentStage = pStage;
        SceneManager.currentLevel = pLevel;

        Singleton<AudioManager>.Instance.FadeOutMusic(null);
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        string sceneName = string.Format("Dream{0}", pStage);

        Singleton<SceneManager>.Instance.LoadScene(sceneName, pLevel);
    }

    /// <summary>
    /// Handles the dream and reality switches, the dream map buttons and paging, with each name
    /// mapped to a camera pose in camPR.
    /// </summary>
    public void TouchMenu(string name)
    {
        // A local that stands apart from the camIndex field.
        int camIndex = 0; //0 is default

        if (name == "reality")
        {
            Singleton<SceneManager>.Instance.IsDream = false;
            SceneManager.currentStage = 0;
            camIndex = 0;
            HideBtnLevels();
            HideBtnDreams();
            StartCoroutine(CRShowBtnChapts());
        }
        else if (name == "dream")
        {
            Singleton<SceneManager>.Instance.IsDream = true;
            SceneManager.currentStage = 0;
            camIndex = 5;
            HideBtnLevels();
            HideBtnChapts();
            StartCoroutine(CRShowBtnDreams());
        }
        else if (name == "dream1")
        {
            SceneManager.currentStage = 1;
            // Called with no positions because IsDream is still true here, so the dream grid is
            // shown.
            ShowBtnLevels();
            HideBtnDreams();
            camIndex = 6;
        }
        else if (name == "dream2")
        {
            SceneManager.currentStage = 2;
            ShowBtnLevels();
            HideBtnDreams();
            camIndex = 7;
        }
        else if (name == "dream3")
        {
            SceneManager.currentStage = 3;
            ShowBtnLevels();
            HideBtnDreams();
            camIndex = 8;
        }
        else if (name == "dream4")
        {
            SceneManager.currentStage = 4;
            ShowBtnLevels();
            HideBtnDreams();
            camIndex = 9;
        }
        else if (name == "dream5")
        {
            SceneManager.currentStage = 5;
            ShowBtnLevels();
            HideBtnDreams();
            camIndex = 10;
        }
        else if (name == "dream6")
        {
            // Only shows a message and brings the camera back to the dream view; no stage is set.
            Singleton<MsgBox>.Instance.Show("!", Singleton<MultiLangManager>.Instance.GetTextWithTag("newMap"));

            camIndex = 5;
        }
        else if (name == "dreamNext")
        {
            camIndex = 11;
        }
        else
        {
            // An unknown name logs the error and still moves the camera to pose 0.
            Common.LogErr("out of menu " + name);
        }
        corMoveCamera = StopStartCoroutine(corMoveCamera, CRMoveCamera(camPR[camIndex]));
    }

    #region overlay menu

    public void TouchAbout()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        // Each press flips the panel between shown and hidden.
        bool enabled = !menuAbout.gameObject.activeSelf;

        ShowMenuAbout(enabled);
    }

    public void TouchSetting()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        bool enabled = !menuSetting.gameObject.activeSelf;

        ShowMenuSetting(enabled);
    }


    /// <summary>
    /// Returns from a level list to the dream maps or to the chapter list, depending on the side
    /// that is active.
    /// </summary>
    public void TouchBackToChapters()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        HideBtnLevels();

        if (Singleton<SceneManager>.Instance.IsDream)
        {
            StartCoroutine(CRShowBtnDreams());
            corMoveCamera = StopStartCoroutine(corMoveCamera, CRMoveCamera(camPR[5]));
        }
        else
        {
            SceneManager.currentStage = 0;
            StartCoroutine(CRShowBtnChapts());
            corMoveCamera = StopStartCoroutine(corMoveCamera, CRMoveCamera(camPR[0]));
        }
    }

    public void TouchBack()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        ShowMenuAbout(false);
        ShowMenuSetting(false);
    }

    /// <summary>
    /// Presses during a turn are ignored.
    /// </summary>
    public void TouchTurnLeft()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        if (!isCameraTurning)
        {
            StartCoroutine(CRTurnCamera());
        }
    }

    #endregion

    /// <summary>
    /// This handler and the two below play the click sound and open an external page in the
    /// system's URL handler.
    /// </summary>
    public void Facebook()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        Application.OpenURL("https://www.facebook.com/examplegame");
    }

    public void Twitter()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        Application.OpenURL("https://twitter.com/examplegame");
    }

    public void Nanoo()
    {
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);
        Application.OpenURL("https://game.nanoo.so/examplegame");
    }

    /// <summary>
    /// Stores 1 for on or -1 for off; turning off also cuts the effects and walking sound that are
    /// playing.
    /// </summary>
    public void Sound(bool pIsOn)
    {
        PlayerPrefs.SetInt("Sound", pIsOn ? 1 : -1);
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        if (!pIsOn)
        {
            Singleton<AudioManager>.Instance.StopSound();
            Singleton<AudioManager>.Instance.StopWalkingSound();
        }
    }

    /// <summary>
    /// Stores 1 for on or -1 for off, and stops or fades in music to match.
    /// </summary>
    public void Music(bool pIsOn)
    {
        PlayerPrefs.SetInt("Music", pIsOn ? 1 : -1);
        Singleton<AudioManager>.Instance.PlaySound(auButton, 1f);

        if (!pIsOn)
        {
            Singleton<AudioManager>.Instance.StopMusic();
        }
        else
        {
            Singleton<AudioManager>.Instance.FadeInMusic(null);
        }
    }


    /// <summary>
    /// Buttons already on screen keep their state until they are shown again.
    /// </summary>
    public void Debug(bool pIsOn)
    {
        isDebug = pIsOn;
        PlayerPrefs.SetInt("Debug", pIsOn ? 1 : -1);
    }
}
