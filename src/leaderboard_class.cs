/*
 * One leaderboard row: an id, a name, and points stored as text.
 */
using UnityEngine;


public class leaderboard_class
{
    public int _id;
    public string _name;
    public string points;

}
