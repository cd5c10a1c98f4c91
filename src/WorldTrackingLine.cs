/*
 * Line that follows two worlds each update and tints itself, with the colour's alpha scaled by a
 * separately stored multiplier.
 */
using Vectrosity;
using UnityEngine;


public class WorldTrackingLine : BasicLineController
{

	public WorldController FirstWorld { get; set;}
	public WorldController SecondWorld { get; set;}

    [SerializeField]
    Color color;
    float multiplier = 1;

    [SerializeField]
    private float widthMultiplier = 1;

	public WorldTrackingLine() : base()
	{
		
	}

	public void SetAlphaMultiplier(float multiplier)
	{
        this.multiplier = multiplier;
        Color newColor = color;
        newColor.a *= multiplier;
        line.SetColor(newColor);
	}

    public void SetColorWithoutAlpha(Color colorIn)
    {
        Color newColor = colorIn;
        // The stored alpha is kept: with stored alpha 0.8 and multiplier 0.5 the line shows 0.4,
        // whatever alpha colorIn has.
        newColor.a = color.a * multiplier;
        float tmp = color.a;
        
        //we do not change alpha
        color = colorIn;
        color.a = tmp;

        line.SetColor(newColor);
    }


	protected override void Awake()
	{
        base.Awake();
		line.SetColor(color);
        line.SetWidth(line.lineWidth * widthMultiplier);
    }
		


	protected override void Update()
	{
		// Both worlds must be set before the first update, since their positions are read without
		// a null check.
		DotStart = FirstWorld.getPosition ();
		DotEnd = SecondWorld.getPosition ();
		base.Update();
	}
}
