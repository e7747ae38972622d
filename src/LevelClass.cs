/*
 * Runs one level as an ordered list of spots. initialize places the car at the start and focuses
 * the first spot. mUpdate, called from outside, checks the car against the current spot each
 * frame. goNextSpot hides the current spot and moves on. Reaching or parking on the final spot
 * wins the game.
 */
using UnityEngine;

public class LevelClass : MonoBehaviour {

    private const float MAX_DISTANCE_CHECK = 6f;
    private const float MAX_DISTANCE_TO_PARK = 1.4f;
    private const float MAX_ROTATION_TO_PARK = 5f;
    private const float TIME_TO_PARK = 5f;

    public GameObject mapObject;
    public float[] timeLevel;
    public GameObject startPoint;
    public ParkingSpot[] parkingSpotArray;

    internal int currentSpotIndex;
    internal bool isParking;

    float winTimer;

    public void initialize(){
        currentSpotIndex = 0;
        
        for (int i = 0; i < parkingSpotArray.Length; i++) {
            parkingSpotArray[i].setFocus(i == 0);
        }

        Time.timeScale = 1;
        
        var tr = startPoint.transform;
        
        game.playercar.currentSkin.transform.position = tr.position;
        game.playercar.currentSkin.transform.eulerAngles = tr.eulerAngles;
    }

    public void mUpdate(){
        float distance = Vector3.Distance(game.playercar.currentSkin.transform.position,currentSpot.transform.position);
        // The angle difference is wrapped, so headings of 359 and 1 degrees differ by 2.
        float rotation = Mathf.Abs(Mathf.DeltaAngle(game.playercar.currentSkin.transform.eulerAngles.y,currentSpot.transform.eulerAngles.y));
        
        switch (currentSpot.type) {
            case ParkingSpot.ParkingSpotType.CheckPoint:
            if(distance < MAX_DISTANCE_CHECK){
                if(currentSpotIndex == parkingSpotArray.Length-1){
                    game.winGame();
                }else{
                    goNextSpot();
                    game.hitCheckPoint();
                }
            }
            break;
            case ParkingSpot.ParkingSpotType.ParkingPlace:
                // Distance above 1.4 and angle above 5 each add a share, and the sum is clamped to
                // 0..1. For example, a distance of 4.4 gives 0.5 and an angle of 20 gives 0.5, for
                // a total of 1.
                float progress = Mathf.Clamp01(Mathf.Clamp01((distance-MAX_DISTANCE_TO_PARK)/6f) + Mathf.Clamp01((rotation-MAX_ROTATION_TO_PARK)/30f));
                
                // Entering the zone starts a 5-second countdown, and drifting out cancels it, so
                // the next entry restarts the countdown from the full time.
                if(progress < 0.1f && !isParking){
                    isParking = true;
                    winTimer = TIME_TO_PARK;
                }

                if(progress > 0.1f && isParking){
                    isParking = false;
                }

                game.closeToPark(progress,isParking, winTimer + 1f);
                
                if(isParking){
                    winTimer -= Time.deltaTime;
                    if(winTimer <= 0){
                        isParking = false;
                        // Resets the parking display before advancing, so the finished spot no
                        // longer shows progress.
                        game.closeToPark(1f,false, 1f);

                        if(currentSpotIndex == parkingSpotArray.Length-1 ){
                            game.winGame();
                        }else{
                            goNextSpot();
                        }
                    }
                }
            break;
        }
    }

    public void goNextSpot(){
        
        // The spot is captured before the index moves, so the tween hides the old spot and the new
        // one gains focus.
        var spotObject = currentSpot.gameObject;
        Utils.playTween(spotObject,false,delegate(GameObject a) { 
            spotObject.SetActive(false);
        },true,-1f);

        currentSpotIndex++;
        currentSpot.setFocus(true);
    }

    public ParkingSpot currentSpot{
        get{
            return parkingSpotArray[currentSpotIndex];
        }
    }

    public GameHud game{
        get{
            return GameHud.Instance;
        }
    }
}
