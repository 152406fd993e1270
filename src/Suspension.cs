using UnityEngine;

/// <summary>
/// One raycast spring. The vehicle rigidbody gets a distance-scaled spring plus damping at the
/// ground hit point.
/// </summary>
public class Suspension : MonoBehaviour {
    public Rigidbody vehicle;
    public float rayDistance; //Lo que llega el sensor de distacia en hacia abajo
    public float force_muelle;  //Lo que tiraremos para arriba el muelle
    public float range; //Amplitud de muelle
    public float multiply; //Multiplicador de fuerza final

    public float c_damping; //Amortiguacion
    private RaycastHit hit_old;

    private Ray sensor;
    private Vector3 debugNormal;
    public LayerMask layer;

    public float timeActivation;
    CarSimpleController csc;

    void Start() {

        csc = vehicle.transform.GetComponent<CarSimpleController> ();

    }


    void FixedUpdate() {

        if (csc.bCarSimpleControllerActivated) {
        
            // After activation, the spring ramps in at 0.3 per second up to 1. From 0.2 this takes
            // about 2.7 s.
            if (timeActivation < 1) {
                timeActivation += Time.deltaTime*0.3f;
            } else {
                timeActivation = 1;
            }
        
        }

        //Este es el receptor del sensor
        sensor = new Ray(transform.position, -transform.up);

        RaycastHit[] hits = Physics.RaycastAll (sensor, rayDistance, layer);
        if (hits.Length > 0) {
            int superSalidaIndex = 0;
            int index = 0;

            float nearestDistance = 10000;

            for (index = 0; index < hits.Length; index++) {
                // Only surfaces tagged Tracks, UltraGravity or Ice carry the vehicle, and the
                // nearest of them wins.
                if (hits [index].transform.tag == "Tracks" || hits [index].transform.tag == "UltraGravity" || hits [index].transform.tag == "Ice") {
                    float dis = Vector3.Distance (transform.position, hits [index].point);
                    if (dis < nearestDistance) {
                        nearestDistance = dis;
                        superSalidaIndex = index;
                    }
                }
            }

            // 10000 is the "no tagged hit" marker. In that case no force is applied this step.
            if (nearestDistance == 10000) {
                // no touch tracks
        
                csc.setSuspensionOnGround (false);
                return;
            }

            index = superSalidaIndex;       
        
            Vector3 hitPoint = hits [index].point;
        
            //Calculamos la normal media de 10 frames
            Vector3 newNormal = hit_old.normal * 0.9f + hits [index].normal * 0.1f;
            // Exponential smoothing keeps 90% of the old normal. hit_old starts with a zero
            // normal, so the first steps push weakly.
            hit_old.normal = newNormal;
        
            //Distancia entre el sensor y lo que detecta
            float distance = hits [index].distance;
        
            float forceMuelle = force_muelle;
        
            // Falls off with the square of the distance fraction. At half rayDistance the push is
            // a quarter of force_muelle, and at rayDistance it is zero.
            Vector3 fuerzaMuelleVector = newNormal * (1 - (distance / rayDistance)) * (1 - (distance / rayDistance)) * forceMuelle * Time.deltaTime * 100.0f;
        
            //Amortiguacion del coche
            Vector3 vectorVelocidadLocal = vehicle.GetPointVelocity(hitPoint);
            vectorVelocidadLocal = transform.InverseTransformDirection(vectorVelocidadLocal); //Pasamos el vector a local
            vectorVelocidadLocal.x = vectorVelocidadLocal.z = 0; //Eliminamos las fuerzas en el plano horizontal
        
            // Damping acts only on the local-up velocity and grows with the square of the distance
            // fraction, so it is zero at contact.
            Vector3 fuerzaAmortiguacion = -vehicle.transform.TransformDirection(vectorVelocidadLocal) * c_damping * (distance / rayDistance) * (distance / rayDistance); //Colocamos en posición global y aplicamos la amortig
        
            Vector3 dirigirFuerzasComportTanque = fuerzaMuelleVector * timeActivation + fuerzaAmortiguacion;
        
            //Eliminamos el "balanceo en Z"
        
            dirigirFuerzasComportTanque = transform.InverseTransformDirection (dirigirFuerzasComportTanque);
            // Removes the local-z component so the springs do not rock the vehicle along that
            // axis.
            dirigirFuerzasComportTanque.z = 0;
            dirigirFuerzasComportTanque = transform.TransformDirection (dirigirFuerzasComportTanque);
        
        
            // Acceleration mode ignores mass, so the tuning is the same for any vehicle weight.
            vehicle.AddForceAtPosition (dirigirFuerzasComportTanque, hitPoint, ForceMode.Acceleration);
        } else {
            //  no touch tracks
        
            csc.setSuspensionOnGround(false);

        }
    
    }





    public void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Vector3 pos = transform.position;
    }



}
