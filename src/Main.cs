/*
 * Measures the screen against a 640x1136 portrait design at startup. It stores a UI scale and the
 * extra canvas size in HippieManager before calling its Init. It also opens the quit dialog when
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Main : MonoBehaviour
{
    private const float devHeight = 11.36f;
    private const float devWidth = 6.4f;
    private void Awake()
    {
        float gameHeight = Screen.height;
        float gameWidth = Screen.width;
        float gameSizeRatio = gameHeight / gameWidth; //游戏宽高比
        float designSizeRatio = devHeight / devWidth; //分辨率宽高比

        GameObject pCanvas = GameObject.Find("Canvas");

        Vector2 vCha = new Vector2(0, 0);
        float fScale = gameWidth/640;
        // A margin of 0.1 around the design ratio of 1.775 counts as a match. For example,
        // 1080x1920 gives 1.778, so nothing changes and fScale is 1.6875.
        if (gameSizeRatio < designSizeRatio - 0.1f)
        {
            //矮胖手机 
            pCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            // On a wider screen the canvas matches height, and extra width appears. For 1536x2048,
            // the ratio is 1.333, the extra width is about 212 and fScale is about 1.80.
            vCha = new Vector2((designSizeRatio / gameSizeRatio - 1) * 640, 0);
             fScale =gameHeight / 1136;
        }
        else if (gameSizeRatio > designSizeRatio + 0.1f)
        {
            // On a taller screen extra height appears. For 1080x2340, the ratio is 2.167 and the
            // extra height is about 251.
            vCha = new Vector2(0, (gameSizeRatio / designSizeRatio - 1) * 1136);
        }

        Debug.Log("screenHeight"+ gameHeight + gameWidth);

        HippieManager.Instance.m_fPosScale = fScale;
        HippieManager.Instance.m_vSizeDifference = vCha;
        HippieManager.Instance.ShowLoading(true);

        HippieManager.Instance.Init();
       

    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnShowaOutGame();
        }
       
    }

    public void OnShowaOutGame()
    {
        Transform pCanvas = GameObject.Find("Canvas").transform.Find("UI");
        // Any existing quit dialog is removed first, so repeated presses leave a single fresh one.
        if (pCanvas.Find("OutGame"))
        {
            GameObject.Destroy(pCanvas.Find("OutGame").gameObject);
        }
        GameObject pPre = Resources.Load("Prefabs/UI/OutGame") as GameObject;
        GameObject pOutTool = GameObject.Instantiate(pPre);
        pOutTool.transform.SetParent(pCanvas, false);
        pOutTool.name = "OutGame";
    }
 
}
