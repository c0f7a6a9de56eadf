/*
 * Checks the game's helper library on its own: Bezier curves, the CloseEnought comparisons,
 * LineSmoother and the advertising setup. Each test calls the helpers directly and compares
 * results with worked values.
 */
using System.Collections.Generic;
using Dorrotix;
using Dorrotix.Bezier;
using GleyMobileAds;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void BezierCurvesStartAndEndOnTheirEndPoints()
    {
        // At t 0.5 the quadratic weights are 0.25, 0.5 and 0.25, so y is 0.5 × 2 + 0.25 × 2 = 1.5,
        // and the cubic weights 0.125, 0.375, 0.375 and 0.125 also give 1.5.
        Vector3 a = new Vector3(0f, 0f), b = new Vector3(1f, 2f), c = new Vector3(2f, 2f), d = new Vector3(3f, 0f);
        Assert.Equal(0f, Bezier.Quadratic(a, b, c, 0f).x);
        Assert.Equal(2f, Bezier.Quadratic(a, b, c, 1f).x);
        Assert.Equal(1.5f, Bezier.Quadratic(a, b, c, 0.5f).y, 4);
        Assert.Equal(0f, Bezier.Cubic(a, b, c, d, 0f).x);
        Assert.Equal(3f, Bezier.Cubic(a, b, c, d, 1f).x);
        Assert.Equal(1.5f, Bezier.Cubic(a, b, c, d, 0.5f).y, 4);
    }

    [Fact]
    public void CloseEnoughtIsInclusive()
    {
        // The bound counts as inside: 1.5 is exactly 0.5 from 1, the int 3 is exactly 2 from 1,
        // and (3, 4) is exactly 5 from the origin, while adding z 1 makes the distance about 5.1.
        Assert.True(Utilities.CloseEnought(1.5f, 1f, 0.5f));
        Assert.False(Utilities.CloseEnought(1.6f, 1f, 0.5f));
        Assert.True(Utilities.CloseEnought(3, 1, 2));
        Assert.False(Utilities.CloseEnought(-2, 1, 2));
        Assert.True(Utilities.CloseEnought(new Vector2(3f, 4f), Vector2.zero, 5f));
        Assert.False(Utilities.CloseEnought(new Vector3(3f, 4f, 1f), Vector3.zero, 5f));
    }

    [Fact]
    public void LineSmootherKeepsThePointsAndCurvesBetweenThem()
    {
        // The three points become 11, with the middle input at index 5 and the last at index 10.
        Vector3[] line = LineSmoother.SmoothLine(new[] { new Vector3(0f, 0f), new Vector3(1f, 1f), new Vector3(2f, 0f) }, 0.25f);
        Assert.Equal(11, line.Length);
        Assert.Equal(1f, line[5].y);
        Assert.Equal(2f, line[10].x);
        Assert.Equal(0.2f, line[1].x, 4);
        Assert.Equal(0.232f, line[1].y, 4);
    }

    [Fact]
    public void AdvertiserTakesItsTypeFromTheMediationSettingsAndTheSingletonIsOne()
    {
        var advertiser = new Advertiser(null, new MediationSettings { advertiser = SupportedAdvertisers.Unity }, new List<PlatformSettings>());
        Assert.Equal(SupportedAdvertisers.Unity, advertiser.advertiser);
        // The generic singleton accessor and SystemCaller.Instance must return the same object.
        Assert.Same(SingletonNoMono<SystemCaller>.Instance, SystemCaller.Instance);
    }
}
