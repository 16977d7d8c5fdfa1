/*
 * Holds one hospital's name, numeric id and state as public fields.
 */
using UnityEngine;


public class hospital
{
    public string hospital_name;
    public int hospital_id;
    public string hospital_state;

}
