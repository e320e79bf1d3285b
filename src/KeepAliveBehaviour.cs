/*
 * Keep-alive component with no logic of its own; Unity requires a QCARBehaviour on the same
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour {}
