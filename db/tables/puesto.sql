CREATE TABLE puesto (
    id     serial PRIMARY KEY,
    nombre varchar(100) NOT NULL
);
