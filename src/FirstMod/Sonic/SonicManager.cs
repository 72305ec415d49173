using System;
using System.IO;
using UnityEngine;
using RoR2;
using R2API.Utils;

namespace Sonic
{
	public class SonicManager : MonoBehaviour
	{
		public bool isSpinning, isGrounded, playedSpinAnim, playedEndAnim;
		private bool ini;
		private int i, timer;
		private CharacterBody myBody;
		private CharacterMotor myMotor;
		public void Awake()
		{
			//Sort basic stuff
			isSpinning = false;
			isGrounded = true;
			playedSpinAnim = false;
			playedEndAnim = true;
			myBody = GetComponent<CharacterBody>();
			myMotor = GetComponent<CharacterMotor>();
			myMotor.airControl = 0.75f;
			// These are private setters, hence reflection, and both angles are set to 89 degrees.
			myMotor.SetPropertyValue("slipStartAngle", 89f);
			myMotor.SetPropertyValue("slipEndAngle", 89f);
			ini = false;
			timer = 0;
		}

		public void FixedUpdate()
		{
			isGrounded = GetComponent<CharacterMotor>().isGrounded; //Useless, but easier to type over.

			//Check if grounded
			if (isGrounded)
			{
				//Ground behavior
				isSpinning = false;
				playedSpinAnim = false;

				//And getting moving behaviors down
				GetComponent<CharacterDirection>().forward = GetComponent<CharacterMotor>().velocity.normalized;
                if (myMotor.velocity.magnitude > 0.2 && myMotor.isGrounded)
                {
                    GetComponent<ModelLocator>().normalizeToFloor = true;
                } else
                {
                    GetComponent<ModelLocator>().normalizeToFloor = false;
                }
				// The slope push weakens with speed: 1 at rest, 0.5 at 5 units/s, 0.25 at 15.
				float hillFactor = 1f / ((myMotor.velocity.magnitude / 5f) + 1f);
				RaycastHit hit;
				Ray ray = new Ray
				{
					direction = Vector3.down,
					origin = transform.position
				};
				if (Physics.Raycast(ray, out hit, 10f, LayerIndex.world.mask))
				{
					Vector3 norHit = hit.normal;
					// y is zeroed so only the horizontal part of the slope normal is added, by up
					// to 0.7 per tick.
					norHit.y = 0;
					myMotor.velocity += norHit * hillFactor * .7f;
				}
			}
			else
			{
				//Air behavior
				if (myMotor.velocity.y < 0)
                {
					// Adds an extra 0.25 downward per physics tick, only once already falling.
					myMotor.velocity += (Vector3.down * .25f);
				}

            }

			timer++;
			// This runs only once, guarded by ini, and no earlier than the fourth physics tick.
			if (GetComponent<CharacterBody>() && !ini && timer > 3)
			{

				myBody = GetComponent<CharacterBody>();

                ini = true;

                string fileDir = Directory.GetCurrentDirectory() + "/BepInEx/plugins/Voxel/"; //Sets the folder we are assigning our directory
				string filePointer = "horrorsonic_head.ply"; //Sets the file 
				StreamReader sr = File.OpenText(fileDir + filePointer); //Opens said file
				// The file must have exactly ten lines before end_header, or it aborts with no
				// cubes made.
				for (i = 0; i < 10; i++)//Skips the header
				{
					sr.ReadLine();
				}
				if (sr.ReadLine() == "end_header")
				{
					print("Loading [" + filePointer + "]...");
				}
				else//First line, should always contain this. If not, its not a valid file and aborts the script
				{
					print("Invalid file [" + filePointer + "], aborting...");
					sr.Dispose();
					return;
				}
				// i doubles as the exit flag, and the loop runs until a null or empty line sets it
				// to 1.
				for (i = 0; i == 0;)//Initiates our main loop
				{
					string curLine = sr.ReadLine();//takes the current line
					if (curLine == null || curLine == "")//If it ends, end the loop, provide a debug statement and cut the loop
					{
						i++;
						sr.Dispose();//We are done reading
						print("End of file reached!");
					}
					else //No? We continue as usual
					{
						//Setup some variables used for math
						Vector3 offs = new Vector3(10, -22, 10);//Will be used to offset our position in-game
						float cons = .04f;//Since our model is super tiny, we need some sort of constant to make it bigger
						String x, y, z, r, g, b;//These are our strings used to hold the values on the file
						// Each line needs six space-separated fields x y z r g b. With fewer,
						// IndexOf returns -1 and Substring throws.
						x = curLine.Substring(0, curLine.IndexOf(" "));//Sets X to everything in the line before the first space, duh
						curLine = curLine.Substring(curLine.IndexOf(" ") + 1);//This cut the line and removes the chunk we used
						y = curLine.Substring(0, curLine.IndexOf(" "));
						curLine = curLine.Substring(curLine.IndexOf(" ") + 1);
						z = curLine.Substring(0, curLine.IndexOf(" "));
						curLine = curLine.Substring(curLine.IndexOf(" ") + 1);
						r = curLine.Substring(0, curLine.IndexOf(" "));
						curLine = curLine.Substring(curLine.IndexOf(" ") + 1);
						g = curLine.Substring(0, curLine.IndexOf(" "));
						curLine = curLine.Substring(curLine.IndexOf(" ") + 1);
						b = curLine;//The last one only has a single value, so no need to cut or use for loops
						GameObject primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);//Creates the cube

						//WE FINALLY GOT THE DATA WE NEED NOW WE JUST SETUP ALL THOSE PARAMETERS
						ChildLocator childLocator = gameObject.GetComponent<ModelLocator>().modelTransform.GetComponent<ChildLocator>();
						primitive.transform.parent = childLocator.FindChild(childLocator.FindChildIndex("Head"));
						// Axes are remapped (x and y negated, y and z swapped), then offset and
						// scaled, so a point at 0 0 0 lands at (0.4, -0.88, 0.4).
						primitive.transform.localPosition = ((new Vector3(float.Parse(x) * -1, float.Parse(z), float.Parse(y) * -1)) + offs) * cons;
						primitive.transform.localScale = Vector3.one * cons;
                        primitive.transform.localRotation = UnityEngine.Random.rotation;
						// Channels are divided by 256, so 255 gives about 0.996.
						primitive.GetComponent<Renderer>().material.color = new Color(float.Parse(r) / 256, float.Parse(g) / 256, float.Parse(b) / 256);
						// noCollision keeps the cubes out of physics.
						primitive.layer = LayerIndex.noCollision.intVal;
					}
				}
			}
		}
	}
}
