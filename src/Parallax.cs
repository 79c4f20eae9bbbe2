using UnityEngine;

public class Parallax : MonoBehaviour
{
    /// <summary>
    /// parallax 0 keeps the background locked to the camera; 1 leaves it fixed in the world.
    /// </summary>
    public GameObject camera; // ссылка на камеру, относительно которой будем двигать задний фон;
    public float parallax;    // то, насколько будет "отставать" задний фон от камеры. 0 - задний фон будет синхронно двигаться с камерой, то есть стоять относительно камеры на месте; 1 - задний фон будет стоять на месте, а камера будет двигаться

    private float startPosX; // начальная позиция фона
    
    void Start()
    {
        startPosX = transform.position.x; // запоминаем начальную позицию
    }
    

    void Update() {
        // With parallax 0.5 and the camera at x 10, the background shifts 5 from its start
        // position.
        float dist = camera.transform.position.x * (1 - parallax);
        transform.position = new Vector3(startPosX+dist, transform.position.y, transform.position.z);
    }
}
