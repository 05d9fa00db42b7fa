/*
 * Derives from BaseController with an empty constructor and no other members.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SeldeNex;

public class HomeController : BaseController
{
    public HomeController()
    {
    }
}
