/*
 * Shows three block prefabs in a column near the right edge of the screen and drives them from a
 * Title_Manager. The blocks slide left as the manager's timer grows, then the block chosen by the
 * manager's mode spins about the vertical axis. When the manager reports that the cubes should
 * die, the shared parent object is handed to System_Kill. Update does nothing until Cube_Ini has
 * created that parent.
 */
using UnityEngine;


/*
timer:0.9で回る

サイズ100スライド
*/

public class rotate_GUI : MonoBehaviour {

    bool on;
    bool rot;
    /// <summary>
    /// Selects the spinning block: 0 is the first, 2 is the third, and any other value is the
    /// second.
    /// </summary>
    int mode = 1;

    GameObject goParent;
    GameObject block;
    GameObject block_sec;
    GameObject block_tri;

    GameObject one;
    GameObject second;
    GameObject third;

    GameObject one_r;
    GameObject second_r;
    GameObject third_r;

    Camera camera;

    Title_Manager TM;

    float timer;

    void Start(){

    }
    /// <summary>
    /// Expects objects named "GUICamera(Clone)" and "Title_Manager(Clone)" to exist. Each block is
    /// placed 100 units past the camera's near clip plane and parented under one new empty object
    /// so all three can be destroyed together.
    /// </summary>
    void Cube_Ini(){
        goParent = new GameObject();
        block = (GameObject)Resources.Load("Game/Game_Block_Normal_s");
        block_sec = (GameObject)Resources.Load("Game/Game_Block_Normal_2_r");
        block_tri = (GameObject)Resources.Load("Game/Game_Block_Normal_3_r");
        camera = GameObject.Find("GUICamera(Clone)").camera;
        Debug.Log("ss");
        // On an 1100x700 screen this point is (1050, 600).
        Vector3 worldpos = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11, Screen.height*6f/7f,
                                                         camera.nearClipPlane+100f));

        one = Instantiate(block,worldpos,Quaternion.identity) as GameObject;
        one.transform.parent = goParent.transform;
        one_r = one.gameObject.transform.FindChild("rot").gameObject;


        Vector3 worldpos2 = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11, Screen.height*3f/7f,
                                                         camera.nearClipPlane+100f));

        second = Instantiate(block_sec,worldpos2,Quaternion.identity) as GameObject;
        second.transform.parent = goParent.transform;
        second_r = second.gameObject.transform.FindChild("rot").gameObject;

        Vector3 worldpos3 = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11, Screen.height*1f/7f,
                                                         camera.nearClipPlane+100f));

        third = Instantiate(block_tri,worldpos3,Quaternion.identity) as GameObject;
        third.transform.parent = goParent.transform;
        third_r = third.transform.FindChild("rot").gameObject;

        GameObject titleman = GameObject.Find("Title_Manager(Clone)");
        Debug.Log(titleman);
        TM = titleman.GetComponent<Title_Manager>();


        on = true;

    }


	// Update is called once per frame
	void Update () {

        if(null == goParent){
            return;
        }

        if(on){
            timer = TM.R_timer();

            // The blocks shift left by timer*100 pixels, so at a timer of 0.9 they sit 90 pixels
            // left of their start.
            Vector3 worldpos = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11-timer*100, Screen.height*6f/7f,
                                                         camera.nearClipPlane+100f));
            one.transform.localPosition = new Vector3(worldpos.x,worldpos.y,worldpos.z);

            Vector3 worldpos2 = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11-timer*100, Screen.height*3.5f/7,
                                                             camera.nearClipPlane+100f));
            second.transform.localPosition = new Vector3(worldpos2.x,worldpos2.y,worldpos2.z);

            Vector3 worldpos3 = camera.ScreenToWorldPoint(new Vector3(Screen.width*10.5f/11-timer*100, Screen.height*1f/7,
                                                             camera.nearClipPlane+100f));
            third.transform.localPosition = new Vector3(worldpos3.x,worldpos3.y,worldpos3.z);


            mode = TM.R_mode();

        }

        // The timer is refreshed only while sliding, so once it reaches 0.9 it stays there: the
        // positions freeze and spinning continues.
        if(timer >= 0.9f){
            rot = true;
            on = false;
        }

        if(rot){
            mode = TM.R_mode();
            if(mode == 0){
                // The angle comes from the absolute Time.time at 45 degrees per second, not from
                // when spinning began.
                one.transform.rotation = Quaternion.Euler(0f, Time.time * 45f, 0f);
            }
            else if(mode == 2){
                third.transform.rotation = Quaternion.Euler(0f, Time.time * 45f, 0f);
            }
            else{
                second.transform.rotation = Quaternion.Euler(0f, Time.time * 45f, 0f);
            }



        }

        // System_Kill destroys goParent and its child blocks from Awake. Clearing the field makes
        // Update return early from then on.
        if(Title_Manager.IsKillCube()){
            goParent.AddComponent<System_Kill>();
            goParent = null;
        }


	}


}
