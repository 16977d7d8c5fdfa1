/*
 * A click on a hospital entry copies its label text into the HospitalName object's label and then
 * closes the list.
 */
using UnityEngine;

public class SelectHospital : MonoBehaviour
{
    public GameObject HospitalName;
    string selectedName;

    void Start()
    {
        HospitalName = GameObject.Find("HospitalName");
    }

    void Update()
    {

    }

    void OnClick()
    {

        // Scaling Y to zero over 0.3 seconds folds the list away.
        TweenScale.Begin(transform.parent.parent.parent.gameObject, 0.3f, new Vector3(1f, 0f, 1f));
        selectedName = GetComponent<UILabel>().text;
        HospitalName.GetComponentInChildren<UILabel>().text = selectedName;
        DropDown.list = false; 
    }
}
