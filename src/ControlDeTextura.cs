using UnityEngine;

public class ControlDeTextura : MonoBehaviour {
    //----------Debug-----------
    public bool _Debug = false;

    //----------Texturas -----------
    // Fondo de arriba de la carta, como un color que va cambiando (azul, rojo, verde, gris, dorado)
    private Texture2D _fondo;

    public Texture2D fondo {
        get { return _fondo; }
    }

    // Foto del jugador (el fondo es parte de la imagen), dejar el fondo de la imagen en trasparente para que el efecto de espejo funcione
    private Texture2D _foto;

    public Texture2D foto {
        get { return _foto; }
    }

    // capa de los quads que indican la calidad del jugador (inferior = gris, bajo = marron, medio = blanco, oro = dorado, mitica = violeta, leyenda = negro/oro, superstar =  )
    private Texture2D _rareza;

    public Texture2D rareza {
        get { return _rareza; }
    }

    // un escudo en la parte inferior del jugador
    private Texture2D _escudo;

    public Texture2D escudo {
        get { return _escudo; }
    }

    //el número, con fondo oscuro, saldrá en la parte de arriba a la derecha
    private Texture2D _n_sup;

    public Texture2D N_Sup {
        get { return _n_sup; }
    }

    //el número, con fondo oscuro, saldrá en la parte de abajo a la derecha
    private Texture2D _n_inf;

    public Texture2D N_Inf {
        get { return _n_inf; }
    }

    //el número, con fondo oscuro, saldrá en la parte de la derecha a la derecha
    private Texture2D _n_der;

    public Texture2D N_Der {
        get { return _n_der; }
    }

    //el número, con fondo oscuro, saldrá en la parte de la izquierda a la derecha
    private Texture2D _n_izq;

    public Texture2D N_Izq {
        get { return _n_izq; }
    }

    //----------Materials y indice-----------

    // el material que se tiene que recoger para poder cambiar la textura
    private Material _material_a_cambiar;

    // en que posición esta en el array del material
    public int _m_indice = 0;

    private void Awake() {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        // si queda habilitado el debug al compilar se desactiva
        _Debug = false;
    }

    // Use this for initialization
    private void Start() {
        // si queda habilitado el debug al compilar se desactiva
        _Debug = false;
        // si no tenemos el material lo cogemos
        RecargarMaterial();
    }

    //--------Debug-------------
    public void nombre_del_shader() {
        Debug.Log(_material_a_cambiar.shader.name);
    }

    //--------------------------------------------------------------------------- Cambiar Textura/Imagen
    //-- Funciones para cambiar imagen
    public void CambiarFondo(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _fondo = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del fondo");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen de fondo");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_Fondo", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarFoto(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _foto = img;

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_Foto", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarRareza(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _rareza = img;

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_Rareza", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarEscudo(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _escudo = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del escudo");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del escudo");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_Sield", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarNSuperior(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _n_sup = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del numero superior");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero superior");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_NSup", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarNInferior(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _n_inf = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del numero inferior");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero inferior");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_NInf", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarNDerecha(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _n_der = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del numero de la derecha");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero de la derecha");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_NDer", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    public void CambiarNIzquierda(Texture2D img) {
        // si no tenemos el material lo cogemos
        RecargarMaterial();
        //registramos la imagen
        _n_izq = img;
        // Si el debug esta activo lo notificamos
        if(_Debug) {
            Debug.Log("Se procede a cambiar la imagen del numero de la izquierda");
        }

        // si el game Object esta activo podemos cambiar la imagen
        if(gameObject.activeSelf) {
            // Antes de cambiar de imagen nos aseguramos de que estamos cambiando la textura del shader correcto
            if(_material_a_cambiar.shader.name == "Shaders talrefen/Mobile/Multicapa") {
                // Si el debug esta activo lo notificamos
                if(_Debug) {
                    Debug.Log("El shader coincide, se puede cambiar la imagen del numero de la izquierda");
                }

                // Cambiamos la imagen
                _material_a_cambiar.SetTexture("_NIzq", img);
            }
        } else
            // de lo contrario mostramos un mensaje
            Debug.LogWarning("El objeto no esta activo, no se puede acceder al material");
    }

    // --------------------------------------------------------------------------- Cambiar indice
    public void CambiarIndice(int i) {
        _m_indice = i;
    }

    // --------------------------------------------------------------------------- Asignar nuevo material
    // a veces los materiales no cambian el de la imagen hay que actualizarlo para eso esta esto
    public void AsignarMaterial(Material _mat) {
        _material_a_cambiar = _mat;
    }

    // --------------------------------------------------------------------------- Recargar Material
    // en perspectivas raras o si renderer materials ha dado error, llamar al muerto para refrescar el material
    // aunque no siempre funciona este muerto, verifica que el indice sea el correcto cuando llames al muerto
    private void RecargarMaterial() {
        // materials[indice]._m_indice por defecto es 0 (solo hay 1 material en el objeto donde aplicamos el MultilayerScript) Pero si tenemos trojes le ponemos 1
        _material_a_cambiar = gameObject.GetComponent<Renderer>().materials[_m_indice];
    }
}
