using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the level's obstacles from spawnX to endX, counts those that pass and passes the level
/// after the last one.
/// </summary>
public class ObstacleManager : MonoBehaviour
{
    public static ObstacleManager Instance;

    // Originals: the top one tagged obstacleWhite, the bottom one obstacleBlack.
    public GameObject obstacleWhite;
    public GameObject obstacleBlack;
    public float speed = 5f;
    public float spawnX = 8f;
    public float endX = -8f;

    bool isMoving = true;

    void Awake()
    {
        Instance = this;
    }

    public void StartCreateObstacle()
    {
        StartCoroutine(CreateObstacle());
    }

    public void StopCreateObstacle()
    {
        StopAllCoroutines();
    }

    IEnumerator CreateObstacle()
    {
        while (DataBus.Instance.gaming && DataBus.Instance.obsRestCount > 0)
        {
            yield return new WaitForSeconds(Random.Range(1f, DataBus.Instance.createObstacleMaxTime));

            GameObject obs = Pool.Instance.Get(Random.value < 0.5f ? obstacleWhite : obstacleBlack);
            Vector3 p = obs.transform.position;
            p.x = spawnX;
            obs.transform.position = p;
            DataBus.Instance.obsRestCount--;
        }
    }

    void Update()
    {
        bool anyOut = false;
        foreach (GameObject obs in Pool.Instance.objects)
        {
            if (!obs.activeSelf)
                continue;
            if (isMoving)
                obs.transform.position += new Vector3(-speed * Time.deltaTime, 0);
            if (obs.transform.position.x <= endX)
            {
                obs.SetActive(false);
                if (DataBus.Instance.gaming)
                    DataBus.Instance.Score++;
            }
            else
                anyOut = true;
        }

        if (DataBus.Instance.gaming && DataBus.Instance.obsRestCount == 0 && !anyOut)
            Ctrl.Instance.PassLevel();
    }

    public void AllObsStopMove()
    {
        isMoving = false;
    }

    public void AllObsRecoverMove()
    {
        isMoving = true;
    }
}
