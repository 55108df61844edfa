/*
 * Declares an empty manager class that inherits everything from BaseGmManage and adds no members.
 */
using UnityEngine;
using YJSDK;
public class YIJISDKManage : BaseGmManage
{

}
